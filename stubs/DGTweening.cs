// Stand-in for the DG.Tweening tween library: the scripts only name its namespace.
namespace DG.Tweening { }
