/*
 * The engine stand-in is one static world, so tests run one at a time; each test class saves into
 * a fresh folder of its own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Games.Tests
{
    public abstract class GameTest
    {
        private static readonly Dictionary<Type, string> _folders = new Dictionary<Type, string>();

        protected GameTest()
        {
            string folder;
            if (!_folders.TryGetValue(GetType(), out folder))
            {
                folder = Path.Combine(Path.GetTempPath(), "games-tests", GetType().Name + "-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(folder);
                _folders[GetType()] = folder;
            }
            Environment.SetEnvironmentVariable("GAMES_DATA", folder);
        }
    }
}
