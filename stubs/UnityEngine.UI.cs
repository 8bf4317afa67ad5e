// Stand-in for Unity's UI (namespace UnityEngine.UI): the Image and Text the HUD sets.
using System;
using System.Globalization;

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		float fill = 1f;

		/// <summary>Kept between 0 and 1, as Unity keeps it.</summary>
		public float fillAmount
		{
			get => fill;
			set => fill = Math.Clamp(value, 0f, 1f);
		}

		public override string Describe() => (enabled ? "image" : "image hidden") + " fill " + fill.ToString("0.##", CultureInfo.InvariantCulture);
	}

	public class Text : Behaviour
	{
		public string text = "";
		public override string Describe() => "text \"" + text + "\"";
	}
}
