/*
 * Stand-in for the UniAndroidPermission plugin: the phone's permission dialog. The answer comes on
 * a later frame; the host says whether the user allows (allow unless told otherwise), and once
 * allowed the permission stays granted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AndroidPermission
{
    CAMERA
}

public static class UniAndroidPermission
{
    /// <summary>Set by the host: the answer to the next dialog.</summary>
    public static bool allowNext = true;
    internal static readonly HashSet<AndroidPermission> granted = new HashSet<AndroidPermission>();

    public static bool IsPermitted(AndroidPermission permission) => granted.Contains(permission);

    public static void RequestPremission(AndroidPermission permission, Action onAllow = null, Action onDeny = null)
    {
        var allow = allowNext;
        allowNext = true;
        Engine.Print("permission: asks for " + permission);
        Engine.AfterFrames(1, () =>
        {
            Engine.Print("permission: " + permission + (allow ? " allowed" : " denied"));
            if (allow) granted.Add(permission);
            (allow ? onAllow : onDeny)?.Invoke();
        });
    }
}
