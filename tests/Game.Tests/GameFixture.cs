using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Gives each test a fresh engine on a fresh data folder.</summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string DataPath = FreshGame.NewDataPath();

        protected EngineTest() { Engine.Reset(DataPath); }

        /// <summary>Starts the engine again on the same data folder, as a second launch of the app does.</summary>
        protected void Restart()
        {
            Engine.Quit();
            Engine.Reset(DataPath);
        }

        public virtual void Dispose()
        {
            Engine.Reset(Path.Combine(Path.GetTempPath(), "game-tests-idle"));
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }
    }
}
