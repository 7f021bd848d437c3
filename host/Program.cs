// The start: a console program doing the Unity player's part. It sets the server, the screen and
// the device, loads GameBegin and reads one command a line (see README.md) until the input ends or
// the game quits.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        // Invariant culture makes every number the host reads or prints use a dot, as in wait 0.5
        // and the scene time in show.
        Console.OutputEncoding = Encoding.UTF8;
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Options come in pairs; a lone last word is ignored, and an unknown option prints the
        // usage and exits with 2. --screen 1080x1920 sets a 1080 by 1920 screen.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--server": GameHelp.url = args[i + 1]; break;
                case "--device": SystemInfo.deviceUniqueIdentifier = args[i + 1]; break;
                case "--screen":
                    string[] size = args[i + 1].Split('x');
                    Screen.SetResolution(int.Parse(size[0]), int.Parse(size[1]));
                    break;
                default:
                    Console.Error.WriteLine("usage: Host --server HOST:PORT [--screen WxH] [--device ID]");
                    return 2;
            }
        }
        // Scenes must be registered before the first load, which finds GameBegin by name.
        Scenes.Register();
        UnityPlayer.LoadScene("GameBegin");
        string line;
        // Quit is checked before each read, so no line is taken after the game quits.
        while (!UnityPlayer.quitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            // Only unreadable numbers and missing words are caught; the line is reported and
            // reading goes on.
            try { Run(line); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("[host] cannot read: " + line);
            }
        }
        return 0;
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            case "wait":
                // Seconds become whole frames: seconds over UnityPlayer.FrameTime, rounded; a quit
                // stops the frames early.
                int frames = (int)Math.Round(F(w[1]) / UnityPlayer.FrameTime);
                for (int i = 0; i < frames && !UnityPlayer.quitRequested; i++) UnityPlayer.Frame();
                break;
            case "click":
                // Finds the first active object of that name with an enabled Button; an inactive
                // object or a disabled button counts as absent.
                Button button = UnityPlayer.SceneObjects().Where(go => go.name == w[1] && go.activeInHierarchy)
                    .Select(go => go.GetComponent<Button>()).FirstOrDefault(b => b != null && b.enabled);
                if (button == null) Console.WriteLine("[host] no active button " + w[1]);
                else button.onClick.Invoke();
                break;
            case "type":
                InputField field = UnityPlayer.SceneObjects().Where(go => go.name == w[1] && go.activeInHierarchy)
                    .Select(go => go.GetComponent<InputField>()).FirstOrDefault(f => f != null);
                if (field == null) Console.WriteLine("[host] no input field " + w[1]);
                else
                {
                    // Takes the rest of the line after the field name, searching from index 4 so
                    // the word type is passed over: type playerNameUI Ann Lee gives Ann Lee, inner
                    // spaces kept. onEndEdit then runs as when an edit ends.
                    field.text = line.Substring(line.IndexOf(w[1], 4) + w[1].Length).TrimStart(' ');
                    field.onEndEdit.Invoke(field.text);
                }
                break;
            case "touch": Input.SetTouch(F(w[1]), F(w[2])); break;
            case "release": Input.ReleaseTouch(); break;
            case "tilt": Input.SetAcceleration(F(w[1]), F(w[2])); break;
            case "face":
                // face none hides the face; face X Y open shows it at X,Y with the mouth open, and
                // any word but open keeps it shut.
                if (w[1] == "none") FaceMotionGame.FaceDetectionDlibOpenCVWebCamTextureOptim.SetCameraView(false);
                else FaceMotionGame.FaceDetectionDlibOpenCVWebCamTextureOptim.SetCameraView(true, F(w[1]), F(w[2]), w[3] == "open");
                break;
            case "send":
                // send NAME METHOD [ARG] calls the method by SendMessage on the object
                // GameObject.Find returns, with at most one string argument.
                GameObject target = GameObject.Find(w[1]);
                if (target == null) Console.WriteLine("[host] no object " + w[1]);
                else target.SendMessage(w[2], w.Length > 3 ? w[3] : null);
                break;
            case "show":
                Show.Print();
                break;
            default:
                Console.WriteLine("[host] unknown command " + w[0]);
                break;
        }
    }
}
