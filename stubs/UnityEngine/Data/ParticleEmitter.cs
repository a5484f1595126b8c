// Stand-in for the Unity engine's legacy ParticleEmitter (empty; only looked up).
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
	}
}
