/*
 * Groups two double coordinates with a colour; as a struct it is copied on assignment.
 */
namespace HandModels
{
	using System.Drawing;

	public struct Dimensions
	{
		public double X;
		public double Y;
		public Color Tint;
	}
}
