// The host's show: each active object of the scene with its text, sprite, fill or input, then the
// GUI labels and the playing loops. Nothing is drawn; this is what the screen would hold.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

static class Show
{
    public static void Print()
    {
        StringBuilder sb = new StringBuilder();
        // The header gives the scene name and its time to one decimal, e.g. == scene GameMain at
        // 12.5 s.
        sb.AppendLine($"== scene {UnityPlayer.sceneName} at {UnityPlayer.time:0.0} s");
        foreach (GameObject root in UnityPlayer.Roots()) Print(root.transform, 0, sb);
        // Blank labels are skipped; further lines of a label are indented seven spaces to sit
        // under the text after label: .
        foreach (string label in UnityPlayer.labels.Where(l => l.Trim().Length > 0))
            sb.AppendLine("label: " + label.TrimEnd('\n').Replace("\n", "\n       "));
        // Only looping sources that play on active objects are listed, by clip name.
        var loops = UnityPlayer.SceneObjects().SelectMany(go => go.GetComponents<AudioSource>())
            .Where(a => a.loop && a.isPlaying && a.gameObject.activeInHierarchy).Select(a => a.clip?.name);
        sb.AppendLine("loops: " + string.Join(", ", loops));
        Console.Write(sb.ToString());
    }

    static void Print(Transform t, int depth, StringBuilder sb)
    {
        GameObject go = t.gameObject;
        // An object switched off is left out with its whole subtree, whatever its children's own
        // state.
        if (!go.activeSelf) return;
        sb.Append(' ', depth * 2).Append(go.name);
        if (go.GetComponent<Text>() is Text text) sb.Append($" text=\"{text.text}\"");
        if (go.GetComponent<InputField>() is InputField input) sb.Append($" input=\"{input.text}\"");
        if (go.GetComponent<Image>() is Image image)
        {
            if (image.sprite != null) sb.Append(" sprite=" + image.sprite.name);
            // Fill prints only below 1, so a full or plain image shows none.
            if (image.fillAmount < 1f) sb.Append($" fill={image.fillAmount:0.00}");
            if (!image.enabled) sb.Append(" image-off");
        }
        if (go.GetComponent<Button>() is Button button) sb.Append(button.enabled ? " [button]" : " [button off]");
        // Positions print only for objects with a collider; the tagged planes, bullets, viruses
        // and props carry one.
        if (go.GetComponent<Collider>() != null) sb.Append($" pos=({t.localPosition.x:0}, {t.localPosition.y:0})");
        if (go.GetComponent<Animator>() is Animator anim && anim.GetCurrentAnimatorStateInfo(0).IsName("BeHit")) sb.Append(" anim=BeHit");
        sb.AppendLine();
        for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1, sb);
    }
}
