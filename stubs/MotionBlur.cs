// Stand-in for the MotionBlur camera image effect (not the vendor's code): it renders nothing.
// The game only finds it on the main camera and switches it on and off through `enabled`.
public class MotionBlur : UnityEngine.MonoBehaviour
{
}
