// The host's part of the engine stand-in, in place of the Unity player: it moves simulated time on
// by frames, presses at a point as a touch would, holds keys, and loads or empties the scene.
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        private const double frameSeconds = 0.02;
        private static int frame;

        internal static double time => frame * frameSeconds;

        /// <summary>Empties the scene and forgets time, PlayerPrefs, held keys, quitting and sounds.</summary>
        public static void Reset()
        {
            Load("");
            frame = 0;
            PlayerPrefs.ints.Clear();
            Input.held.Clear();
            Application.quitAsked = false;
            DarkTonic.MasterAudio.MasterAudio.Sounds.Clear();
        }

        /// <summary>Loads the level at once: every object goes, with its coroutines.</summary>
        public static void Load(string level)
        {
            foreach (GameObject gameObject in GameObject.scene)
                gameObject.destroyed = true;
            GameObject.scene.Clear();
            MonoBehaviour.StopAll();
            Physics.Forget();
            Application.loadedLevelName = level;
            Application.pendingLevel = null;
        }

        /// <summary>
        /// Each frame: Start for behaviours that have not started, FixedUpdate, trigger contacts,
        /// Update, the coroutines that are due, then a level load that was asked for.
        /// </summary>
        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                frame++;
                Each("Start");
                Each("FixedUpdate");
                Physics.Contacts();
                Each("Update");
                MonoBehaviour.RunDue();
                if (Application.pendingLevel != null)
                    Load(Application.pendingLevel);
            }
        }

        public static void Seconds(double seconds) => Frames((int)System.Math.Ceiling(seconds / frameSeconds - 1e-6));

        /// <summary>
        /// A ray from the main camera along +z; the first object hit gets "OnPressed" sent upwards.
        /// Returns the object hit, or null.
        /// </summary>
        public static GameObject Press(float x, float y)
        {
            Vector3 camera = Camera.main.transform.position;
            if (!Physics.Raycast(new Vector3(x, y, camera.z), new Vector3(0, 0, 1), out RaycastHit hit, float.PositiveInfinity, ~0))
                return null;
            hit.collider.gameObject.SendMessageUpwards("OnPressed", SendMessageOptions.DontRequireReceiver);
            return hit.collider.gameObject;
        }

        public static void Hold(KeyCode key) => Input.held.Add(key);

        /// <summary>Sends the message to each enabled behaviour of an active object: Start to those
        /// that have not started, the others to those that have.</summary>
        private static void Each(string message)
        {
            foreach (MonoBehaviour behaviour in GameObject.scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy && behaviour.started == (message != "Start"))
                {
                    behaviour.started = true;
                    behaviour.Send(message, null);
                }
            }
        }
    }
}
