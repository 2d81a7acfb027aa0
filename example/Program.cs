/*
 * Reads standard input until it ends and plays each command on one Scene. The name after down, up
 * or press must match an active object, or the line falls to the default message, as does a wait
 * whose number does not parse. The show command prints every active object that has a text, an
 * image or a sound. It gives the object's position summed up its parent chain. A blank line does
 * nothing.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

// Starts the app's scene and turns the commands read from standard input, one a line, into a user's presses:
// down NAME, up NAME, press NAME, wait SECONDS, show.
Scene scene = new Scene();
string line;
while ((line = Console.ReadLine()) != null)
{
    // Splitting into at most two parts keeps a name with spaces whole, and the Trim below drops
    // extra spaces, so "wait  1" still gives the argument "1".
    string[] words = line.Trim().Split(' ', 2);
    string argument = words.Length > 1 ? words[1].Trim() : "";
    // The lookup runs for every command, but only down, up and press use it; for wait and show the
    // target is ignored.
    GameObject target = scene.Find(argument);
    switch (words[0])
    {
        case "":
            break;
        // The when guard sends a name that finds no active object to the default case instead of
        // calling the scene with null.
        case "down" when target != null:
            scene.Down(target);
            break;
        case "up" when target != null:
            scene.Up(target);
            break;
        case "press" when target != null:
            scene.Press(target);
            break;
        case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
            scene.Wait(seconds);
            break;
        case "show":
            foreach (GameObject shown in scene.Active())
            {
                Text text = shown.GetComponent<Text>();
                Image image = shown.GetComponent<Image>();
                AudioSource sound = shown.GetComponent<AudioSource>();
                Vector3 position = new Vector3();
                // Adds the local x and y of the object and every ancestor: the Volume image at
                // -200 under Microphone, under UI at 0, prints y -200.
                for (Transform transform = shown.transform; transform != null; transform = transform.parent)
                {
                    position = new Vector3(position.x + transform.localPosition.x, position.y + transform.localPosition.y, 0);
                }
                string shows = (text != null ? FormattableString.Invariant($" \"{text.text}\" {text.color}") : "")
                    + (image != null ? FormattableString.Invariant($" {image.color}{(image.sprite != null ? " " + image.sprite.name : "")} fill {image.fillAmount:0.##}") : "")
                    + (sound != null ? " sound" + (sound.enabled ? "" : " muted") + (sound.isPlaying ? " playing" : "") : "");
                // Objects with nothing to show, such as plain containers, are left out.
                if (shows != "")
                {
                    // A root object has no parent, so its line starts with a bare slash.
                    Console.WriteLine(FormattableString.Invariant($"{shown.transform.parent?.gameObject.name}/{shown.name} x {position.x:0.#} y {position.y:0.#}{shows}"));
                }
            }
            break;
        default:
            Console.WriteLine("unknown command or no active object of that name: " + line);
            break;
    }
}
