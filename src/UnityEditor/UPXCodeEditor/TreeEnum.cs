namespace UnityEditor.UPXCodeEditor
{
    /// <summary>
    /// Tree kinds for an Xcode project path; each name says what the path is relative to.
    /// </summary>
    public enum TreeEnum
    {
        ABSOLUTE,				// for absolute paths						-
        GROUP,                  // for paths relative to the enclosing group-
        BUILT_PRODUCTS_DIR,     // for paths relative to the build products directory-
        DEVELOPER_DIR,          // for paths relative to the developer directory-
        SDKROOT,                // for paths relative to the sdk directory
        SOURCE_ROOT,            // for paths that are relative to the root of the source tree; 
    };
}
