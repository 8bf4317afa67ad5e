// Stand-in for DOTween (namespace DG.Tweening): imported by the scripts, never called, so empty.
namespace DG.Tweening { }
