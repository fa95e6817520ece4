/*
 * Sets up and tears down a fresh engine and game state for each test; DisableTestParallelization
 * keeps tests from sharing the static GameEntry and EngineLoop at the same time.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameMain.Tests
{
    /// <summary>
    /// Each test starts from a clean engine, a fresh set of modules and its own save folder, with
    /// assets loaded from the repository's Assets/ folder.
    /// </summary>
    public abstract class GameFixture : IDisposable
    {
        private readonly string m_DataPath;

        protected GameFixture()
        {
            // Shutdown runs before Reset, so modules left by an earlier test close while the
            // engine they use still exists.
            GameEntry.Shutdown();
            EngineLoop.Reset();
            UnityEditor.AssetDatabase.ProjectFolder = FindProjectFolder();
            // A GUID-named temporary folder keeps each test's saved settings apart from every
            // other run.
            m_DataPath = Path.Combine(Path.GetTempPath(), "gamemain-tests-" + Guid.NewGuid().ToString("N"));
            Application.persistentDataPath = m_DataPath;
        }

        public virtual void Dispose()
        {
            GameEntry.Shutdown();
            EngineLoop.Reset();
            if (Directory.Exists(m_DataPath))
            {
                Directory.Delete(m_DataPath, true);
            }
        }

        private static string FindProjectFolder()
        {
            // The search walks upward from the test binaries' folder and stops at the first folder
            // that holds Assets; it throws if no ancestor has one.
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                if (Directory.Exists(Path.Combine(dir.FullName, "Assets")))
                {
                    return dir.FullName;
                }
            }

            throw new InvalidOperationException("Assets/ not found above " + AppContext.BaseDirectory);
        }
    }
}
