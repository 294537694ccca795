/*
 * Bundles a target Square, its item data and a list of squares, set once by the constructor.
 */
using System.Collections.Generic;

namespace FruitGarden
{
	public class GenInfo
	{
		public Square target;
		public BaseItemData data;
		public List<Square> squarelist;

		public GenInfo(Square square, BaseItemData data, List<Square> squarelist)
		{
			target = square;
			this.data = data;
			this.squarelist = squarelist;
		}
	}
}
