/*
 * The JSON class is the main entry point for accessing the JSON document.
 */
namespace Umeng
{
	/// <summary>
	/// Static facade over JSONNode.Parse so callers need not reference the node type to start
	/// parsing.
	/// </summary>
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return JSONNode.Parse(aJSON);
		}
	}
}
