/*
 * Unity event whose listeners receive two GameState values per invocation.
 */
using UnityEngine.Events;

namespace FruitGarden
{
	public class GameStateEvent : UnityEvent<GameState, GameState>
	{
	}
}
