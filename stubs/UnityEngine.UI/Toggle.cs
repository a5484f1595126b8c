// Stand-in for the Unity engine's UI Toggle: setting isOn to a new value runs the onValueChanged listeners.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Toggle : MonoBehaviour
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();

		[SerializeField] private bool m_IsOn = true;

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
					return;
				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}
