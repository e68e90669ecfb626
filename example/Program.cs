// The start: builds the level, then plays the host's part on commands read one a line.
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using static ObjectPoolManager;

const string Commands = @"commands:
  hold Horizontal|Vertical V: keep that axis at V (-1 to 1)
  press Fire1|Fire2|Cancel: press that button for the next frame
  mouse X Y: move the mouse to that pixel (800x600, 0 0 bottom left)
  run [N]: run N frames of 0.02 s (default 1), then print the state
  click return|options|menu|close: click that menu button
  slider master|music|sfx V: move that options slider
  freeturn on|off: set the controller's freeTurn
  quit";

Level.Build();
int frames = 0;
string line;
// Ends once a menu loads another scene, at end of input, or on quit.
while (Scene() == "Level" && (line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    // Extra spaces give no empty words; a blank line has no first word and prints the help.
    if (!Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries))) Console.WriteLine(Commands);
}

string Scene() => SceneManager.GetActiveScene().name;

// Invariant culture, so 0.5 parses the same under any locale.
bool Number(string text, out float value) => float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

bool Command(string[] words)
{
    string[] sliders = { "master", "music", "sfx" };
    float value = 0, x = 0;
    int count = 1;
    // For mouse, value holds Y; X is parsed in that case.
    bool hasValue = words.Length == 3 && Number(words[2], out value);
    switch (words.FirstOrDefault())
    {
        case "hold" when hasValue && words[1] is "Horizontal" or "Vertical":
            Input.SetAxis(words[1], value);
            return true;
        case "press" when words.Length == 2 && words[1] is "Fire1" or "Fire2" or "Cancel":
            Input.PressButton(words[1]);
            return true;
        case "mouse" when hasValue && Number(words[1], out x):
            Input.mousePosition = new Vector3(x, value, 0);
            return true;
        // A bare run keeps count at 1; run 0 or a negative count prints the help.
        case "run" when words.Length == 1 || (words.Length == 2 && int.TryParse(words[1], out count) && count > 0):
            Level.Run(count);
            // frames feeds the printed time: 50 frames of 0.02 s print as 1.00 s.
            frames += count;
            PrintState();
            return true;
        case "click" when words.Length == 2:
            // An unknown name gives null, which returns false and prints the help.
            Action click = words[1] switch { "return" => Level.Pause.ReturnButton, "options" => Level.Pause.OptionsButton, "menu" => Level.Pause.MenuButton, "close" => Level.OptionsMenu.CloseButton, _ => null };
            click?.Invoke();
            return click != null;
        case "slider" when hasValue && sliders.Contains(words[1]):
            // The index follows Level's slider order: master, music, sfx.
            Level.Sliders[Array.IndexOf(sliders, words[1])].value = value;
            return true;
        case "freeturn" when words.Length == 2 && words[1] is "on" or "off":
            Level.Player.GetComponent<TankPlayerController>().freeTurn = words[1] == "on";
            return true;
    }
    return false;
}

void PrintState()
{
    TankBody body = Level.Player.GetComponent<TankBody>();
    Vector3 at = Level.Player.transform.position;
    string Shown(GameObject menu) => menu.activeSelf ? "shown" : "hidden";
    float Volume(string name) => Level.Mixer.GetFloat(name + "Volume", out float volume) ? volume : float.NaN;
    // Invariant, so numbers print with a decimal point whatever the locale.
    Console.WriteLine(FormattableString.Invariant($@"time {frames * PlayerLoop.FrameTime:0.00} s, scene {Scene()}, time scale {Time.timeScale}
tank at ({at.x:0.00}, {at.y:0.00}, {at.z:0.00}), heading {Level.Heading(Level.Player.transform):0}, turret heading {Level.Heading(body.Turret):0}
health {body.NormalizedHealth * 100:0.#}%, shots {body.NumSecondaryShots} of {body.MaxShots}, canMove {body.CanMove}
bullets out: BULLET {Level.BulletsOut(PoolTypes.BULLET).Count}, EXP_BULLETS {Level.BulletsOut(PoolTypes.EXP_BULLETS).Count}
depot ""{Level.DepotText.text}"", packages needed {LevelManager.Instance.pickupsNeeded}
pause menu {Shown(Level.PauseCanvas)}, options menu {Shown(Level.Options)}
mixer master {Volume("master")}, music {Volume("music")}, sfx {Volume("sfx")}, snapshot {Level.Mixer.currentSnapshot.name}
playing: {string.Join(", ", Level.Effects.Where(e => e.playing()).Select(e => e.name).Distinct())}"));
}
