// Stand-in for UnityEngine's Animator and legacy Animation: parameters and the state played, time advancing; no clip data.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorCullingMode
	{
		AlwaysAnimate = 0,
		BasedOnRenderers = 1,
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		internal float time;

		public float length
		{
			// Every state counts as one second long here, where Unity gives the length of the
			// state's clip.
			get { return Animator.StateLength; }
		}

		public float normalizedTime
		{
			get { return time; }
		}

		public bool IsName(string name)
		{
			return !string.IsNullOrEmpty(state) && ShortName(name) == ShortName(state);
		}

		static string ShortName(string name)
		{
			return name.Substring(name.LastIndexOf('.') + 1);
		}
	}

	public class Animator : Behaviour
	{
		internal const float StateLength = 1f;
		internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		internal string currentState;
		internal float stateTime;
		internal Vector3 lookAtPosition;
		internal float lookAtWeight;

		static Animator()
		{
			Host.Stepped += Advance;
		}

		public bool applyRootMotion { get; set; }
		public AnimatorCullingMode cullingMode { get; set; }
		public float speed { get; set; } = 1f;

		public void Play(string stateName, int layer, float normalizedTime)
		{
			currentState = stateName;
			stateTime = normalizedTime;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { state = currentState, time = stateTime };
		}

		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo();
		}

		public void SetBool(string name, bool value)
		{
			parameters[name] = value;
		}

		public void SetFloat(string name, float value)
		{
			parameters[name] = value;
		}

		public void SetTrigger(string name)
		{
			parameters[name] = true;
		}

		public void SetLookAtPosition(Vector3 lookAtPosition)
		{
			this.lookAtPosition = lookAtPosition;
		}

		public void SetLookAtWeight(float weight)
		{
			lookAtWeight = weight;
		}

		static void Advance(float dt)
		{
			foreach (var b in Host.behaviours)
			{
				var animator = b as Animator;
				if (animator != null && animator.enabledCalled && !animator.destroyed)
				{
					animator.stateTime += dt * animator.speed / StateLength;
				}
			}
		}
	}

	public class Animation : Behaviour
	{
		internal const float ClipLength = 1f;
		internal float playingUntil = float.NegativeInfinity;

		public bool isPlaying
		{
			get { return Time.time < playingUntil - 0.0001f; }
		}

		public bool Play()
		{
			// Every clip plays for one second, and true comes back even when there is no clip,
			// where Unity returns false.
			playingUntil = Time.time + ClipLength;
			return true;
		}
	}
}
