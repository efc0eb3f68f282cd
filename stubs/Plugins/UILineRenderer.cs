// Stand-in for the UILineRenderer UI extension, a renderer: a Graphic that draws nothing. The game
// uses its color and enabled.
public class UILineRenderer : UnityEngine.UI.Graphic
{
}
