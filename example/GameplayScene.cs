// The gameplay scene (index 1) as Unity's scene file would hold it: the objects, their components
// and the settings in their public fields, in the order that Start needs.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class GameplayScene
{
	/// <summary>
	/// Indexed by i % 5 in Level, in the same order as the level types, so levels 1, 6, 11 and 16
	/// share the first text.
	/// </summary>
	static readonly string[] objectives = {
		"Take the customer to the destination before the fuel runs out.",
		"The customer is in a hurry: reach the destination before the time is up.",
		"Keep the spy out of sight of the car that follows you until the time is up.",
		"Get the criminal away from the police until the time is up.",
		"Ram the criminal's car five times before it escapes.",
	};

	/// <summary>
	/// Public instance fields declared on the class itself; without DeclaredOnly the loops below
	/// would also reach inherited public fields such as gameObject, enabled and name.
	/// </summary>
	const BindingFlags Own = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;

	public static void Build()
	{
		// AddComponent on an active object runs Awake at once, and Start later runs in the order
		// the components were added, so the delegate holders come first and set their Instance
		// fields before the rest exists.
		GameObject delegates = Make("Delegates");
		delegates.AddComponent<GameDelegates>();
		delegates.AddComponent<LevelDelegates>();
		delegates.AddComponent<VehicleDelegates>();
		delegates.AddComponent<SoundDelegate>();

		SoundController sounds = Make("Sounds").AddComponent<SoundController>();
		// One child per field, named after it, holding an AudioSource; the tests look the sounds
		// up by these names.
		foreach (var field in typeof(SoundController).GetFields(Own))
			field.SetValue(sounds, Make(field.Name, sounds.gameObject).AddComponent<AudioSource>());

		GPUIController ui = Make("Canvas").AddComponent<GPUIController>();
		// Each declared field gets a new child object, so each must take a GameObject or SetValue
		// throws; only coinBar starts active.
		foreach (var field in typeof(GPUIController).GetFields(Own))
			field.SetValue(ui, Make(field.Name, ui.gameObject, field.Name == "coinBar"));
		// Index 3 is ObjectiveText.
		Children(ui.objectiveDialog, "Title", "Image", "CloseButton", "ObjectiveText")[3].AddComponent<Text>();
		Children(ui.levelFailDialog, "Title", "Image", "RestartButton", "MenuButton", "Message", "FullTankOffer", "ExtraTimeOffer");
		Children(ui.timer, "TimerText")[0].AddComponent<Text>();
		Children(ui.fuelBar, "FuelFill")[0].AddComponent<Image>();
		Children(ui.coinBar, "Coins")[0].AddComponent<Text>();
		Children(ui.dangerBar, "DangerWarning");
		Children(ui.damageBar, "DamageFill")[0].AddComponent<Image>();
		LaunchScene launch = ui.loadingScreenDialog.AddComponent<LaunchScene>();
		launch.pic1 = Make("LoadingPic1", ui.loadingScreenDialog).AddComponent<Image>();
		launch.pic2 = Make("LoadingPic2", ui.loadingScreenDialog).AddComponent<Image>();
		GameObject backMirrorFrame = Make("BackMirrorFrame", ui.gameObject, false);

		Make("RCC Camera").AddComponent<RCC_Camera>();
		GameObject map = Make("MapCamera");
		map.AddComponent<Camera>();
		map.AddComponent<MapCameraController>();

		GameObject levels = Make("Levels");
		levels.AddComponent<LevelController>();
		for (int i = 0; i < 20; i++)
			Level(levels, i);

		// The inactive Prefabs parent keeps every taxi and cut scene under it asleep; only copies
		// placed outside it run.
		GameObject prefabs = Make("Prefabs", null, false);
		// Taxi_1 to Taxi_4 sit at indexes 0 to 3, PoliceCar at 4 and TargetCar at 5.
		GameObject[] vehicles = Enumerable.Range(1, 4).Select(n => Taxi("Taxi_" + n, prefabs))
			.Append(ChaseCar("PoliceCar")).Append(ChaseCar("TargetCar")).ToArray();
		GameObject[] cutScenes = new[] { "Boy", "Girl", "Lady", "Criminal", "Cop", "Spy" }.Select(type =>
		{
			Animation anim = Make(type + "CutScene", prefabs).AddComponent<Animation>();
			anim.AddClip(new AnimationClip { length = 5f }, "car_enter_wo_door_open");
			anim.AddClip(new AnimationClip { length = 3f }, "exiting_car");
			return anim.gameObject;
		}).ToArray();
		VehicleManagerController vehicleManager = Make("VehicleManager").AddComponent<VehicleManagerController>();
		vehicleManager.vehicles = vehicles;
		vehicleManager.cutScenes = cutScenes;
		vehicleManager.backMirrorFrame = backMirrorFrame;

		Make("GameManager").AddComponent<GameManagerController>();
	}

	/// <summary>Level i: types cycle customer (fuel), customer in hurry (timer), spy, criminal, cop.</summary>
	static void Level(GameObject levels, int i)
	{
		GameObject level = Make("Level " + (i + 1), levels);
		LevelModel model = level.AddComponent<LevelModel>();
		// For i = 7 (Level 8): 7 % 5 = 2, giving the spy text and isSpy.
		model.levelText = objectives[i % 5];
		model.numOfCustomer = 1;
		model.isCustomer = i % 5 < 2;
		model.isSpy = i % 5 == 2;
		model.isCriminal = i % 5 == 3;
		model.isCop = i % 5 == 4;

		// Keep this order of children: PointModel counts a point under the level's child 1 as a
		// pickup, so Pickups must follow Spawn; Drops is child 2 and OtherSpawn child 3.
		Place(Make("Spawn", level), 100f, -200f);
		GameObject pickup = Place(Make("Pickup", Make("Pickups", level)), -200f, 100f);
		PointModel point = pickup.AddComponent<PointModel>();
		point.inHurry = i % 5 == 1;
		point.numSec = point.inHurry ? 90f : 20f;
		pickup.AddComponent<CharacterManagerController>();
		pickup.AddComponent<Collider>();
		Make("Customer", pickup, false);
		// Drops starts inactive, so the drop point and its Dot are hidden at first.
		GameObject drop = Place(Make("Drop", Make("Drops", level, false)), -800f, 300f);
		drop.AddComponent<PointModel>();
		drop.AddComponent<Collider>();
		GameObject dot = Make("Dot", drop);
		dot.AddComponent<Renderer>();
		dot.AddComponent<DotManager>();
		Place(Make("OtherSpawn", level), -300f, 0f);
	}

	static GameObject Taxi(string name, GameObject prefabs)
	{
		GameObject taxi = Make(name, prefabs);
		taxi.tag = "MyCar";
		taxi.AddComponent<Rigidbody>();
		taxi.AddComponent<Collider>();
		taxi.AddComponent<CarCollisionManager>();
		Make("DD", taxi);
		Place(Make("CharacterPoint_Enter", taxi), -2f, 0f);
		Place(Make("CharacterPoint_Exit", taxi), 2f, 0f);
		Make("BackCamera", taxi, false);
		Zone("DangerZone", taxi).AddComponent<CarDangerManager>();
		Zone("SightZone", taxi).AddComponent<CarOutOfSightManager>();
		return taxi;
	}

	static GameObject Zone(string name, GameObject taxi)
	{
		GameObject zone = Make(name, taxi);
		// Not tagged MyCar, so a zone entering a point's trigger is not taken for the taxi.
		zone.tag = "MyCar_Trig";
		zone.AddComponent<Collider>();
		return zone;
	}

	static GameObject ChaseCar(string name)
	{
		// Made outside Prefabs but inactive itself, so it stays asleep too.
		GameObject car = Make(name, null, false);
		car.tag = "OtherCar_Col";
		car.AddComponent<RCC_AICarController>();
		car.AddComponent<Collider>();
		return car;
	}

	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		GameObject gameObject = new GameObject(name);
		// Active state is set before any component is added, since AddComponent wakes a behaviour
		// only on an object active in the hierarchy, where the parent's state also counts.
		gameObject.SetActive(active);
		if (parent)
			gameObject.transform.parent = parent.transform;
		return gameObject;
	}

	static GameObject[] Children(GameObject parent, params string[] names) => names.Select(name => Make(name, parent)).ToArray();

	static GameObject Place(GameObject gameObject, float x, float z)
	{
		gameObject.transform.position = new Vector3(x, 0f, z);
		return gameObject;
	}
}
