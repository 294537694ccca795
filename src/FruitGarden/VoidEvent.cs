/*
 * Unity event with no arguments, exposed as a concrete named type.
 */
using UnityEngine.Events;

namespace FruitGarden
{
	public class VoidEvent : UnityEvent
	{
		public VoidEvent ()
		{
		}
	}
}
