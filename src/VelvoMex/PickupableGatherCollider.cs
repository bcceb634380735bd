/*
 * Two trigger components that each find the PlayerController in their parents. CheckingBeingHit
 * kills that player when a loose Pickupable enters moving faster than 7 units per second, and
 * sends that object back to its start. PickupableGatherCollider keeps the player's list of
 * Pickupables in range current as they enter and leave.
 */
using UnityEngine;

namespace VelvoMex
{
    public class CheckingBeingHit : MonoBehaviour
    {
        private PlayerController _playerController;

        private void Awake()
        {
            _playerController = GetComponentInParent<PlayerController>();
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.layer == LayerMask.NameToLayer("Pickupable"))
            {
                var pickupable = other.GetComponent<Pickupable>();
                // Held objects sit on the PickedUp layer, so only loose, thrown or falling objects
                // can pass the layer check above.
                if (pickupable.rigidbody.velocity.magnitude > 7f)
                {
                    _playerController.Die();
                    pickupable.ResetPosition();
                }
            }
        }
    }

    public class PickupableGatherCollider : MonoBehaviour
	{
		private PlayerController _playerController;

		private void Awake()
		{
			_playerController = GetComponentInParent<PlayerController>();
		}

		private void OnTriggerEnter2D(Collider2D other)
		{
			if (other.gameObject.layer == LayerMask.NameToLayer("Pickupable"))
			{
				_playerController.dynamicObjectsInRange.Add(other.GetComponent<Pickupable>());
			}
		}

		private void OnTriggerExit2D(Collider2D other)
		{
			if (other.gameObject.layer == LayerMask.NameToLayer("Pickupable"))
			{
				_playerController.dynamicObjectsInRange.Remove(other.GetComponent<Pickupable>());
			}
		}
	}
}
