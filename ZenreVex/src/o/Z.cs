namespace o
{
	/// <summary>
	/// Base of the request bodies the program posts to its server: each one wraps the user's
	/// serial info and is written as protobuf by the derived contract alone.
	/// </summary>
	internal abstract class Z
	{
	}
}
