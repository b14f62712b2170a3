namespace ZenreVex
{
	/// <summary>
	/// How a settings object marked with SaveAttribute is written to its file (SaveLoad).
	/// </summary>
	public enum SaveMethods
	{
		Proto,
		Json,
		Xml
	}
}
