// Runs the game through the player's host, one session at a time (the engine stand-in is static).
using System;
using System.Collections.Generic;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each instance owns one Host started on the given scene, and every printed line goes into
    /// Lines through Lines.Add.
    /// </summary>
    public sealed class Session
    {
        public readonly List<string> Lines = new List<string>();
        public readonly string Dir;
        public readonly Host Host;

        public Session(string scene = null, RuntimePlatform platform = RuntimePlatform.Android, string dir = null)
        {
            // Without dir, each session gets a new temp directory. Passing an earlier session's
            // Dir lets a new session load what that one saved.
            Dir = dir ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Host = new Host(Dir, platform, Lines.Add);
            Host.Start(scene);
        }

        /// <summary>
        /// Runs the commands in the order given and returns the session so calls can be chained.
        /// </summary>
        public Session Do(params string[] commands)
        {
            foreach (var c in commands) Host.Do(c);
            return this;
        }

        /// <summary>
        /// Matches a substring in any printed line, not a whole line.
        /// </summary>
        public bool Printed(string text) => Lines.Exists(l => l.Contains(text));
    }
}
