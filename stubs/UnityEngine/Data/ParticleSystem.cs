// Stand-in for the Unity engine's ParticleSystem (its settings and play state; no particles are made).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		private MinMaxGradient startColor = new MinMaxGradient(Color.white);
		private float duration = 1f;
		private bool playing;

		// As in the engine, a copy of the module still reads and writes this system.
		public MainModule main => new MainModule(this);

		public bool isPlaying => playing;

		public void Play() { playing = true; }

		public void Stop() { playing = false; }

		// No particles exist in this stand-in.
		public int GetParticles(Particle[] particles) => 0;

		public void SetParticles(Particle[] particles, int size) { }

		public struct MainModule
		{
			private readonly ParticleSystem system;

			internal MainModule(ParticleSystem system) { this.system = system; }

			public MinMaxGradient startColor
			{
				get => system.startColor;
				set => system.startColor = value;
			}

			public float duration
			{
				get => system.duration;
				set => system.duration = value;
			}
		}

		public struct MinMaxGradient
		{
			public Color color;

			public MinMaxGradient(Color color) { this.color = color; }

			public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
		}

		public struct Particle
		{
			public Vector3 position;
			public Vector3 velocity;
		}
	}
}
