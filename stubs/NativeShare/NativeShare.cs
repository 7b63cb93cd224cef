// Stand-in for NativeShare (yasirkula's native share sheet plug-in): logs what would be shared.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class NativeShare
{
    public enum ShareResult { Unknown, Shared, NotShared }
    public delegate void ShareResultCallback(ShareResult result, string shareTarget);

    readonly List<string> files = new List<string>();
    string subject = "", text = "";
    ShareResultCallback callback;

    public NativeShare AddFile(string filePath)
    {
        if (File.Exists(filePath)) files.Add(filePath);
        else Debug.LogError("Share Error: file does not exist at path or permission denied: " + filePath);
        return this;
    }

    public NativeShare SetSubject(string subject) { this.subject = subject ?? ""; return this; }
    public NativeShare SetText(string text) { this.text = text ?? ""; return this; }
    public NativeShare SetCallback(ShareResultCallback callback) { this.callback = callback; return this; }

    // No share sheet and no user here: which app was picked, and whether it shared, is not known.
    public void Share()
    {
        Debug.Log("[NativeShare] share files: " + string.Join(", ", files) + "; subject: " + subject + "; text: " + text);
        callback?.Invoke(ShareResult.Unknown, null);
    }
}
