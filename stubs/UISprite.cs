// Stand-in for the UI kit's sprite: an empty component.
public class UISprite : UnityEngine.MonoBehaviour { }
