// Does the Unity engine's host part: the typed commands (clicks, typing, pointer, keys, mouse, waits) and the dump.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TelneMex.BattleMedal;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// One typed command a line: click, type, select, hover, leave, press, release, drag, key,
    /// mouse, mousepos, axis, wait, dump, quit. Lines starting with # are skipped.
    /// </summary>
    public sealed class Commands
    {
        /// <summary>
        /// Time before which Waiting reports true. It is set only by the "wait" command and starts
        /// at zero, so before the first wait any non-negative time is not waiting.
        /// </summary>
        private double _resumeAt;

        /// <summary>
        /// Set only by the "quit" command and never cleared here. Reading it is left to the caller.
        /// </summary>
        public bool Quit { get; private set; }

        /// <summary>
        /// Example: "wait 1.5" run at now = 10 sets the resume time to 11.5. Waiting(11) then
        /// returns true, and Waiting(11.5) returns false.
        /// </summary>
        public bool Waiting(double now)
        {
            return now < _resumeAt;
        }

        public void Run(string line, double now)
        {
            // Splitting on single spaces and dropping empty entries means "  click   Ok_Btn "
            // becomes ["click", "Ok_Btn"]. Runs of spaces never produce empty words.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines whose first word starts with # return before the echo, so they
            // leave no trace in the output.
            if (words.Length == 0 || words[0].StartsWith("#")) { return; }
            Console.WriteLine("> " + line.Trim());

            // Any failure inside a command is printed and swallowed, so one bad line does not stop
            // the script. Failures include a missing word (index out of range), a number that will
            // not parse, an object that Find cannot locate, or a component the object lacks.
            try
            {
                Execute(words, now);
            }
            catch (Exception e)
            {
                Console.WriteLine("command failed: " + e.Message);
            }
        }

        private void Execute(string[] words, double now)
        {
            switch (words[0])
            {
                // Every IPointerClickHandler on the object gets a fresh PointerEventData with no
                // position set. A Button on the object also has its onClick invoked directly.
                case "click":
                    GameObject clicked = Find(words[1]);
                    foreach (IPointerClickHandler handler in clicked.GetComponents<IPointerClickHandler>()) { handler.OnPointerClick(new PointerEventData()); }
                    Button button = clicked.GetComponent<Button>();
                    if (button != null) { button.onClick.Invoke(); }
                    break;
                case "type":
                    // Everything after the object name is joined with single spaces, so extra
                    // spaces in the typed text collapse to one. "type Name" with nothing after it
                    // sets an empty string.
                    Find(words[1]).GetComponent<InputField>().text = string.Join(" ", words.Skip(2));
                    break;
                case "select":
                    Find(words[1]).GetComponent<Dropdown>().value = int.Parse(words[2]);
                    break;
                case "hover":
                    foreach (IPointerEnterHandler handler in Find(words[1]).GetComponents<IPointerEnterHandler>()) { handler.OnPointerEnter(new PointerEventData()); }
                    break;
                case "leave":
                    foreach (IPointerExitHandler handler in Find(words[1]).GetComponents<IPointerExitHandler>()) { handler.OnPointerExit(new PointerEventData()); }
                    break;
                case "press":
                    GameObject pressed = Find(words[1]);
                    // The pointer position is the object's world position with z dropped by the
                    // Vector3 to Vector2 conversion. For the battle joystick this is (200, 200).
                    foreach (IPointerDownHandler handler in pressed.GetComponents<IPointerDownHandler>()) { handler.OnPointerDown(new PointerEventData { position = pressed.transform.position }); }
                    break;
                case "release":
                    foreach (IPointerUpHandler handler in Find(words[1]).GetComponents<IPointerUpHandler>()) { handler.OnPointerUp(new PointerEventData()); }
                    break;
                case "drag":
                    // The drag target comes from the third and fourth words, read with the
                    // invariant culture, so "drag Joystick 250.5 180" always uses a dot for
                    // decimals.
                    Vector2 position = new Vector2(Number(words[2]), Number(words[3]));
                    foreach (IDragHandler handler in Find(words[1]).GetComponents<IDragHandler>()) { handler.OnDrag(new PointerEventData { position = position }); }
                    break;
                case "key":
                    // The key name is parsed ignoring case, so "key space down" presses
                    // KeyCode.Space. Any third word other than "down" counts as a release. A
                    // missing third word throws and lands in Run's catch.
                    Engine.SetKey(Enum.Parse<KeyCode>(words[1], true), words[2] == "down");
                    break;
                case "mouse":
                    Engine.SetMouseButton(int.Parse(words[1]), words[2] == "down");
                    break;
                case "mousepos":
                    Engine.SetMousePosition(new Vector3(Number(words[1]), Number(words[2]), 0));
                    break;
                case "axis":
                    Engine.SetAxis(words[1], Number(words[2]));
                    break;
                case "wait":
                    // The delay is added to the caller's clock value in the same units, and it is
                    // parsed with the invariant culture, so "wait 0.5" works on any machine
                    // locale.
                    _resumeAt = now + double.Parse(words[1], CultureInfo.InvariantCulture);
                    break;
                case "dump":
                    Console.Write(Dump());
                    break;
                case "quit":
                    Quit = true;
                    break;
                default:
                    // An unknown word is reported but does not throw, so the script goes on with
                    // the next line.
                    Console.WriteLine("unknown command " + words[0]);
                    break;
            }
        }

        private static float Number(string word)
        {
            // The invariant culture keeps "1.5" meaning one and a half regardless of the machine's
            // locale.
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The active object with that name.
        /// </summary>
        private static GameObject Find(string name)
        {
            // The first match in Engine.Objects order wins when several active objects share a
            // name. Objects that are inactive themselves or under an inactive parent are skipped,
            // so panels built inactive cannot be found until they are shown.
            GameObject found = Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
            if (found == null) { throw new ArgumentException("no active object " + name); }
            return found;
        }

        /// <summary>
        /// The active scene, the cursor, and every active object with what it shows.
        /// </summary>
        public static string Dump()
        {
            StringBuilder dump = new StringBuilder();
            dump.AppendLine("scene: " + SceneManager.GetActiveScene().name);
            // When no cursor is set, the dump prints "default".
            dump.AppendLine("cursor: " + (Cursor.Current != null ? Cursor.Current.name : "default"));

            foreach (GameObject obj in Engine.Objects.Where(o => o.activeInHierarchy))
            {
                StringBuilder line = new StringBuilder(Path(obj.transform));
                // Positions are printed only for root objects and objects with a Rigidbody2D. The
                // format 0.## drops trailing zeros, so -10 prints as "-10" and 1.5 prints as
                // "1.5".
                if (obj.transform.parent == null || obj.GetComponent<Rigidbody2D>() != null)
                {
                    Vector3 p = obj.transform.position;
                    line.Append(string.Format(CultureInfo.InvariantCulture, " pos=({0:0.##},{1:0.##})", p.x, p.y));
                }
                Text text = obj.GetComponent<Text>();
                if (text != null && !string.IsNullOrEmpty(text.text)) { line.Append(" text=\"" + text.text + "\""); }
                // A Text colour is printed only when it differs from white.
                if (text != null && !text.color.Equals(Color.white)) { line.Append(" color=" + text.color); }
                TMPro.TextMeshPro tmp = obj.GetComponent<TMPro.TextMeshPro>();
                if (tmp != null && !string.IsNullOrEmpty(tmp.text)) { line.Append(" text=\"" + tmp.text + "\""); }
                InputField input = obj.GetComponent<InputField>();
                if (input != null) { line.Append(" input=\"" + input.text + "\""); }
                Image image = obj.GetComponent<Image>();
                // A fill amount is printed only when it is below 1, so full images add nothing to
                // the line.
                if (image != null && image.fillAmount < 1f) { line.Append(string.Format(CultureInfo.InvariantCulture, " fill={0:0.##}", image.fillAmount)); }
                CharacterHealthActor health = obj.GetComponent<CharacterHealthActor>();
                if (health != null) { line.Append(string.Format(CultureInfo.InvariantCulture, " health={0:0.#}", health.CurrentHealth)); }
                CanvasGroup group = obj.GetComponent<CanvasGroup>();
                if (group != null) { line.Append(string.Format(CultureInfo.InvariantCulture, " alpha={0:0.##}", group.alpha)); }
                PlayerWeaponActor weapon = obj.GetComponent<PlayerWeaponActor>();
                // Ammo is printed only once the weapon's statistic is set.
                if (weapon != null && weapon.currentWeaponData.WeaponStatistic != null) { line.Append(Ammo(weapon)); }
                OpponentWeaponActor opponentWeapon = obj.GetComponent<OpponentWeaponActor>();
                if (opponentWeapon != null && opponentWeapon.currentWeaponData.Name != null) { line.Append(" weapon=" + opponentWeapon.currentWeaponData.Name); }
                Animator animator = obj.GetComponent<Animator>();
                // LastTrigger and LastPlayed record the most recent trigger and clip on the host's
                // Animator and AudioSource. Each is printed only once it is set.
                if (animator != null && animator.LastTrigger != null) { line.Append(" trigger=" + animator.LastTrigger); }
                AudioSource audio = obj.GetComponent<AudioSource>();
                if (audio != null && audio.LastPlayed != null) { line.Append(" clip=" + audio.LastPlayed.name); }
                dump.AppendLine(line.ToString());
            }
            return dump.ToString();
        }

        /// <summary>
        /// The weapon in hand, its clip and clips (kept in a private field) and the grenades left.
        /// </summary>
        private static string Ammo(PlayerWeaponActor weapon)
        {
            // The private field is read by reflection. If the field is renamed, GetField returns
            // null and the call throws. During a "dump" command that failure is caught and printed
            // by Run. The result reads like " weapon=N ammo=12/3 grenades=2": bullets in the clip,
            // then clips left, then the player's grenade count.
            WeaponInfo info = (WeaponInfo)typeof(PlayerWeaponActor).GetField("currentWeaponInfo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(weapon);
            return " weapon=" + weapon.currentWeaponData.Name + " ammo=" + info.BulletsLeft + "/" + info.ClipsLeft + " grenades=" + PlayerManager.Instance.playerData.grenadeAmount;
        }

        private static string Path(Transform transform)
        {
            // Walks up to the root and joins names with "/", so the joystick prints as
            // "BattleUi/MobileUi/JoystickPanel/Joystick".
            return transform.parent == null ? transform.gameObject.name : Path(transform.parent) + "/" + transform.gameObject.name;
        }
    }
}
