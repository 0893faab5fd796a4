// Stand-in for AmplifyColor's colour grading effect: a behaviour with nothing to draw.
public class AmplifyColorEffect : UnityEngine.MonoBehaviour
{
}
