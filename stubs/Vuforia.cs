// Stand-in for Vuforia's AR camera component; the AR camera itself is not rebuilt.
namespace Vuforia
{
	public class VuforiaBehaviour : UnityEngine.Behaviour { }
}
