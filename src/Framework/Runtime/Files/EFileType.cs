/*
 * File kinds that parallel FilePath's save folders, plus None.
 */
namespace Framework.Runtime.Files
{
    public enum EFileType
    {
        None,
        Log,
        Image,
        Voice,
        DBData,
        Bundle,
    }
}
