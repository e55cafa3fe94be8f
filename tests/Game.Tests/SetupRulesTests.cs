using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

// What the rules tests share: a fresh engine on the game's data (a restart when the save folder is
// kept), the MainController with its configs (never woken: Initialize would start the whole game)
// and a DebugConfig in a release build.
static class RulesWorld
{
    public static MainController Boot(bool keepSave = false, [CallerFilePath] string here = "")
    {
        string save = Path.Combine(Path.GetTempPath(), "rules-tests-" + Environment.ProcessId);
        if (!keepSave && Directory.Exists(save))
        {
            Directory.Delete(save, true);
        }
        StandIn.Engine.Boot(Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..")), save, RuntimePlatform.Android);
        StandIn.Store.Reset();
        SOLBEZONetworkLayer.DestroyNetworkLayer();
        Set(typeof(ScreenFlowStateMachine), "_doubletonPrimary", null);
        Set(typeof(ScreenFlowStateMachine), "_doubletonSecondary", null);
        NetworkedConflictHelper.ResetLocks();

        LorriNorBuildSettings.Singleton().isDebugMode = false;
        GameObject configs = new GameObject("Configs");
        configs.AddComponent<DebugConfig>();
        configs.AddComponent<GeneralConfig>();

        GameObject holder = new GameObject("MainController");
        holder.SetActive(false);
        MainController main = holder.AddComponent<MainController>();
        Set(main, "_singleton", main);
        Set(main, "_casualModeConfig", Resources.Load<CasualModeConfig>("Config/CasualModeConfig"));
        Set(main, "_competitiveModeConfig", Resources.Load<CompetitiveModeConfig>("Config/CompetitiveModeConfig"));
        Set(main, "_passConfig", Resources.Load<PassConfig>("Config/PassConfig"));
        return main;
    }

    // Sets a serialized or static field of the game, as a scene file would.
    public static void Set(object target, string field, object value)
    {
        Type type = target as Type ?? target.GetType();
        for (; type != null; type = type.BaseType)
        {
            FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (info != null)
            {
                info.SetValue(info.IsStatic ? null : target, value);
                return;
            }
        }
        throw new MissingFieldException(field);
    }
}
