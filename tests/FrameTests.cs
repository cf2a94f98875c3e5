/*
 * Checks the framework rules the app rests on, each test starting from a fresh engine loop and
 * frame timer heap. It covers event node delivery and consumption, the thread-safe node's queueing
 * until Update, frame timers, scheduled actions, both singleton kinds, save files and the
 * serializer. It also covers log levels, bundle paths, extension helpers and quit tips. Test
 * listeners write into one shared _log list so delivery order can be compared as a single string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SeldeNex;
using UnityEngine;
using ValriTec;
using Xunit;

namespace Games.Tests
{
    // The rules the app's jobs rest on: events, timers, singletons, saves, logs and helpers.
    public class FrameTests : GameTest
    {
        private readonly List<string> _log = new List<string>();

        /// <summary>
        /// Clears the engine loop and the timer heap so nothing scheduled before this test runs
        /// during it.
        /// </summary>
        public FrameTests()
        {
            EngineLoop.Reset();
            FrameTimerHeap.Reset();
        }

        /// <summary>
        /// Logs its name followed by param1 and returns Consume; a true return stops further
        /// delivery.
        /// </summary>
        private class Listener : IEventListener
        {
            public string Name;
            public int Priority;
            public bool Consume;
            public List<string> Log;

            public int EventPriority { get { return Priority; } }

            public bool HandlerEvent(EventDefine id, object param1 = null, object param2 = null)
            {
                Log.Add(Name + param1);
                return Consume;
            }
        }

        private class Node : EventNode
        {
            public int Priority;

            public override int EventNodePriority { get { return Priority; } }
        }

        /// <summary>
        /// Every listener here is for Sound_SaveVolume, so one send reaches all of them.
        /// </summary>
        private Listener Add(EventNode node, string name, int priority = 0)
        {
            var l = new Listener { Name = name, Priority = priority, Log = _log };
            node.AddEventListener(EventDefine.Sound_SaveVolume, l);
            return l;
        }

        /// <summary>
        /// The parent must accept the node; the test fails if AddEventNode returns false.
        /// </summary>
        private Node NewNode(EventNode parent, int priority)
        {
            Node node = new GameObject("n" + priority).AddComponent<Node>();
            node.Priority = priority;
            if (parent != null)
                Assert.True(parent.AddEventNode(node));
            return node;
        }

        [Fact]
        public void EventNodesDeliverByPriorityDepthFirstUntilConsumed()
        {
            Node root = NewNode(null, 0);
            Node low = NewNode(root, 1), high = NewNode(root, 5), same = NewNode(root, 5);
            Node child = NewNode(high, 0);
            Add(root, "root");
            Add(low, "low");
            Add(high, "h0");
            Add(high, "h3", 3);
            Add(high, "h3b", 3);
            Add(same, "same");
            Add(child, "child");
            // Trace: child nodes are served before a node's own listeners, higher priority first.
            // high (5) serves its child, then its listeners h3 and h3b (equal priority, in adding
            // order) and h0. Then same (5, added after high), low (1), and root last.
            root.SendEvent(EventDefine.Sound_SaveVolume);
            Assert.Equal("child h3 h3b h0 same low root", string.Join(" ", _log));
            // A disabled node skips its own listeners but not its child nodes; the first true stops.
            _log.Clear();
            // With high disabled, child still gets the event but h0, h3 and h3b do not. same's
            // stop listener has priority 9 and returns true, so same's other listener, low and
            // root never see it.
            high.enabled = false;
            Add(same, "stop", 9).Consume = true;
            root.SendEvent(EventDefine.Sound_SaveVolume, 1);
            Assert.Equal("child1 stop1", string.Join(" ", _log));
            // Adding high a second time is refused and logs one error.
            Assert.False(root.AddEventNode(high));
            Assert.Single(EngineLoop.Errors);
        }

        [Fact]
        public void ThreadSafeNodeHandlesWorkerEventsOnTheMainThreadAtUpdate()
        {
            var node = new GameObject("safe").AddComponent<EventNodeThreadSafety>();
            var l = new Listener { Name = "a", Log = _log };
            // From a worker thread, the add, both sends and the remove are all queued rather than
            // run.
            Task.Run(() =>
            {
                node.AddEventListener(EventDefine.Sound_SaveVolume, l);
                node.SendEvent(EventDefine.Sound_SaveVolume, 1);
                node.RemoveEventListener(EventDefine.Sound_SaveVolume, l);
                node.SendEvent(EventDefine.Sound_SaveVolume, 2);
            }).Wait();
            Assert.Empty(_log);
            EngineLoop.Step(0.02f);
            // The listener changes are applied first, so neither event reaches it.
            Assert.Empty(_log);
            // Added on the main thread, the listener gets a worker's event at the next Step.
            node.AddEventListener(EventDefine.Sound_SaveVolume, l);
            Task.Run(() => node.SendEvent(EventDefine.Sound_SaveVolume, 3)).Wait();
            EngineLoop.Step(0.02f);
            Assert.Equal(new[] { "a3" }, _log);
        }

        [Fact]
        public void FrameTimersFireWhenDueInOrderAndRepeatByInterval()
        {
            // Trace with 62.5 ms steps, the numbers read as milliseconds: r is due at 0 and then
            // every 100, and b and c at 100. So tick 0 runs r, tick 62.5 nothing, and tick 125
            // runs b, c and r's repeat, which was queued after them. d (c plus 10) runs at 187.5,
            // and r again at 250.
            FrameTimerHeap.AddTimer(100, 0, () => _log.Add("b"));
            FrameTimerHeap.AddTimer(0, 100, () => _log.Add("r"));
            FrameTimerHeap.AddTimer(100, 0, () =>
            {
                _log.Add("c");
                FrameTimerHeap.AddTimer(10, 0, () => _log.Add("d"));
            });
            for (int i = 0; i < 5; i++)
            {
                FrameTimerHeap.Tick();
                _log.Add("|");
                EngineLoop.Step(0.0625f);
            }
            Assert.Equal("r | | b c r | d | r |", string.Join(" ", _log));
            FrameTimerHeap.AddTimer(0, 0, () => _log.Add("x"));
            // Reset drops timers still waiting, so x never runs.
            FrameTimerHeap.Reset();
            FrameTimerHeap.Tick();
            Assert.DoesNotContain("x", _log);
        }

        [Fact]
        public void ScheduledActionRunsOnceUnlessItsBehaviourIsGone()
        {
            var keep = new GameObject("keep").AddComponent<TimerBehaviour>();
            var gone = new GameObject("gone").AddComponent<TimerBehaviour>();
            Timer.Schedule(keep, 0.5f, () => _log.Add("keep"));
            Timer.Schedule(gone, 0.5f, () => _log.Add("gone"));
            // Destroying the behaviour's object cancels its action; keep's runs once within the 60
            // steps of 1/60 s.
            UnityEngine.Object.Destroy(gone.gameObject);
            for (int i = 0; i < 60; i++)
                EngineLoop.Step(1 / 60f);
            Assert.Equal(new[] { "keep" }, _log);
        }

        private class Single : Singleton<Single>
        {
            public int Inits;

            public override void Init()
            {
                Inits++;
            }

            public override void ResetVal()
            {
                Inits = -1;
            }
        }

        private class Mono : SingletonMono<Mono>
        {
            public static List<string> Calls = new List<string>();

            protected override void OnClear()
            {
                Calls.Add("clear");
            }

            protected override void OnAwake()
            {
                Calls.Add("awake");
            }

            protected override void OnUpdate()
            {
                Calls.Add("update");
            }
        }

        [Fact]
        public void SingletonsKeepTheFirstInstanceUntilCleared()
        {
            // Instance is made once and Init runs once; a second constructor call throws.
            Single first = Single.Instance;
            Assert.Same(first, Single.Instance);
            Assert.Equal(1, first.Inits);
            Assert.Throws<Exception>(() => new Single());
            // OnApplicationQuit calls ResetVal and lets go of the instance, so the next Instance
            // is a new object.
            first.OnApplicationQuit();
            Assert.Equal(-1, first.Inits);
            Assert.NotSame(first, Single.Instance);
            Mono.Calls.Clear();
            Mono a = new GameObject("a").AddComponent<Mono>();
            // A second Mono logs one error and a stays the instance.
            Mono b = new GameObject("b").AddComponent<Mono>();
            Assert.Same(a, Mono.Instance);
            Assert.Single(EngineLoop.Errors);
            UnityEngine.Object.Destroy(b.gameObject);
            EngineLoop.Step(0.02f);
            Assert.Same(a, Mono.Instance);
            UnityEngine.Object.Destroy(a.gameObject);
            EngineLoop.Step(0.02f);
            Assert.Null(Mono.Instance);
            // Trace: awake for a and b; both update in the first step, then b clears as it goes;
            // in the second step a updates and then clears.
            Assert.Equal("awake awake update update clear update clear", string.Join(" ", Mono.Calls));
        }

        [Serializable]
        public class Record
        {
            public int Level = 1;
            public string Name;
        }

        [Fact]
        public void SavesRoundTripAndAMissingFileGivesANewObject()
        {
            // The file for E_SaveType.StarScece.
            string file = Path.Combine(Application.persistentDataPath, "StarScece.msg");
            File.Delete(file);
            // With no file, a new Record with its default Level 1 comes back.
            Assert.Equal(1, SaveMgr.LoadFile<Record>(E_SaveType.StarScece).Level);
            SaveMgr.SaveFile(E_SaveType.StarScece, new Record { Level = 7, Name = "x" });
            Assert.Equal("x7", SaveMgr.LoadFile<Record>(E_SaveType.StarScece).Name + SaveMgr.LoadFile<Record>(E_SaveType.StarScece).Level);
            // Broken JSON gives null and logs one error.
            File.WriteAllText(file, "{broken");
            Assert.Null(SaveMgr.LoadFile<Record>(E_SaveType.StarScece));
            Assert.Single(EngineLoop.Errors);
            // The serializer stores by a relative name, subfolder included; an unknown name gives
            // null.
            GameSerializer.Instance.SaveElement(new Record { Level = 3 }, "dir/rec");
            Assert.Equal(3, GameSerializer.Instance.GetElement<Record>("dir/rec").Level);
            Assert.Null(GameSerializer.Instance.GetElement<Record>("none"));
        }

        [Fact]
        public void LogLevelsReachTheirConsoleMethods()
        {
            TextWriter console = Console.Error;
            var output = new StringWriter();
            // GAMES_LOG set to 1 sends logs to Console.Error, captured here; both are restored in
            // finally.
            Environment.SetEnvironmentVariable("GAMES_LOG", "1");
            Console.SetError(output);
            try
            {
                var writer = new LogWriter();
                DebugUtil.Debug("d");
                DebugUtil.Info("i");
                writer.WriteLog("w", E_LogLevel.WARNING, true);
                DebugUtil.Error("e");
                writer.WriteLog("c", E_LogLevel.CRITICAL, true);
                writer.WriteLog("x", E_LogLevel.EXCEPTION, true);
                // The false argument keeps "off" out of the output, and level 99 writes nothing.
                DebugUtil.Error("off", false);
                writer.WriteLog("u", (E_LogLevel)99, true);
            }
            finally
            {
                Console.SetError(console);
                Environment.SetEnvironmentVariable("GAMES_LOG", null);
            }
            // Debug and Info print as [log], warnings as [warning], and error, critical and
            // exception as [error]; only those last three reach EngineLoop.Errors.
            Assert.Equal("[log] d|[log] i|[warning] w|[error] e|[error] c|[error] x", output.ToString().Trim().Replace(Environment.NewLine, "|"));
            Assert.Equal(new[] { "e", "c", "x" }, EngineLoop.Errors);
        }

        [Fact]
        public void BundlesLoadFromTheAppPathsPreferringADownloadedCopy()
        {
            AppMgr app = new GameObject("app").AddComponent<AppMgr>();
            Assert.Equal("file://" + Application.streamingAssetsPath, app.InnerResPathUrl);
            var inner = new WWWRequestInfo("applause", true, false);
            UnityEngine.Object loaded = null;
            inner.AddLoadListener(asset => loaded = asset);
            inner.DoLoad();
            // The inner URL is the inner path, then /AbPrefab/Android/, then the bundle name.
            Assert.Equal(app.InnerResPathUrl + "/AbPrefab/Android/applause", inner.www.url);
            Assert.Null(inner.www.error);
            // A ResMgr is created before OnLoadResfinish is called, which then hands the loaded
            // asset to the listener.
            new GameObject("res").AddComponent<ResMgr>();
            inner.OnLoadResfinish();
            Assert.Equal("applause", loaded.name);
            // A file at this copy path, even an empty one, makes the request use the external path
            // instead.
            string copy = Application.persistentDataPath + "/YF/AbPrefab/Android/applause";
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.WriteAllText(copy, "");
            var outer = new WWWRequestInfo("applause", true);
            outer.DoLoad();
            File.Delete(copy);
            Assert.Equal(app.ExternalResPathUrl + "/YF/AbPrefab/Android/applause", outer.www.url);
            Assert.Null(outer.www.error);
        }

        [Fact]
        public void ExtensionMethodsFollowTheirRules()
        {
            // Ordinal suffixes: 11, 12, 13 and 111 take th, and 101 takes st, so the last two
            // digits decide.
            Assert.Equal("st nd rd th th th th st nd th st", string.Join(" ", new long[] { 1, 2, 3, 4, 11, 12, 13, 21, 22, 111, 101 }.Select(v => v.ToOrdinal())));
            // Wrapping at 5 keeps words whole, and each line ends in a space before the newline.
            Assert.Equal("aa bb " + Environment.NewLine + "ccc ", "aa bb ccc".WrapText(5));
            var bottom = new Texture2D(1, 1);
            bottom.SetPixels(new[] { new Color(1, 0, 0, 1) });
            var top = new Texture2D(1, 1);
            top.SetPixels(new[] { new Color(0, 0, 1, 0.5f) });
            // Red under half-transparent blue blends to (0.5, 0, 0.5, 1).
            Assert.Equal(new Color(0.5f, 0, 0.5f, 1), new[] { bottom, top }.AlphaBlend().GetPixels()[0]);
            RectTransform rt = new GameObject("r").AddComponent<RectTransform>();
            rt.sizeDelta = new Vector2(100, 50);
            rt.position = new Vector3(200, 1000, 0);
            rt.localScale = new Vector3(2, 2, 1);
            // Size 100 by 50 at scale 2 gives a 200 by 100 world rect whose left edge is 100, half
            // the width left of x 200.
            Assert.Equal(new Rect(100, 230, 200, 100), rt.getWorldRect());
        }

        [Fact]
        public void QuitTipsCoverTheWholeList()
        {
            // With seed 1, 400 draws reach every entry in TipsInfo.Tips and nothing outside it.
            UnityEngine.Random.InitState(1);
            var seen = new HashSet<string>();
            for (int i = 0; i < 400; i++)
                seen.Add(TipsInfo.Desc);
            Assert.True(seen.SetEquals(TipsInfo.Tips));
        }
    }
}
