/*
 * Invokes whenEnter and whenExit when a collider tagged playerTag enters or leaves this object's
 * trigger, but only while triggerEnabled is true. EnableTrigger and DisableTrigger flip that flag,
 * so other UnityEvents can switch the trigger on and off.
 */
using UnityEngine;
using UnityEngine.Events;

namespace NorroVik.Game
{
	public class BoxTrigger : MonoBehaviour
	{
		public bool triggerEnabled = true;
		BoxCollider hitBox;
		[SerializeField] private string playerTag = "Player";
		[SerializeField] private UnityEvent whenEnter;
		[SerializeField] private UnityEvent whenExit;

		void Start()
		{
			hitBox = GetComponent<BoxCollider>();
		}

		void OnTriggerEnter(Collider other)
		{
			if (other.CompareTag(playerTag) && triggerEnabled)
			{
				whenEnter.Invoke();
			}
		}

		void OnTriggerExit(Collider other)
		{
			if (other.CompareTag(playerTag) && triggerEnabled)
			{
				whenExit.Invoke();
			}
		}

		public void EnableTrigger()
		{
			triggerEnabled = true;
		}

		public void DisableTrigger()
		{
			triggerEnabled = false;
		}
	}
}
