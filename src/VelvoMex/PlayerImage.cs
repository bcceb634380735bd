/*
 * Swaps a UI image between its normal and selected sprites, according to the flag passed to
 * Select.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VelvoMex
{
	public class PlayerImage : MonoBehaviour
	{
		public Sprite normal;
		public Sprite selected;
		public Image image;

		public void Select(bool value)
		{
			if (value)
			{
				image.sprite = selected;
			}
			else
			{
				image.sprite = normal;
			}
		}

	}
}
