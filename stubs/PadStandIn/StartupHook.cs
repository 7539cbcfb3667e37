// Stand-in for a physical gamepad: a .NET startup hook (DOTNET_STARTUP_HOOKS=<full path of PadStandIn.dll>) that
// attaches an SDL virtual game controller in the game's process, so MonoGame's GamePad sees it as player one.
// Keyboard: arrows = DPad, z/x/a/s = A/B/X/Y, q/w = LB/RB, e/r = LT/RT, Return = Start, BackSpace = Back.
// Tests may call Press/Release/SetAxis directly.
using System;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
/// Startup hook that drives an SDL virtual game controller from the keyboard.
/// </summary>
public static unsafe class StartupHook
{
    /// <summary>Control number of the left trigger for Press/Release (buttons are 0-14).</summary>
    public const int LeftTrigger = 15;

    /// <summary>Control number of the right trigger for Press/Release.</summary>
    public const int RightTrigger = 16;

    const uint SDL_INIT_JOYSTICK = 0x200;
    const uint SDL_INIT_GAMECONTROLLER = 0x2000;
    const uint SDL_KEYDOWN = 0x300;
    const uint SDL_KEYUP = 0x301;
    const int ButtonCount = 15;
    const int AxisCount = 6;
    const long HoldMilliseconds = 50;

    /// <summary>
    /// SDL_VirtualJoystickDesc of SDL 2.24+ (version 1).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct VirtualJoystickDesc
    {
        public ushort Version;
        public ushort Type;
        public ushort NAxes;
        public ushort NButtons;
        public ushort NHats;
        public ushort VendorId;
        public ushort ProductId;
        public ushort Padding;
        public uint ButtonMask;
        public uint AxisMask;
        public IntPtr Name;
        public IntPtr UserData;
        public IntPtr Update;
        public IntPtr SetPlayerIndex;
        public IntPtr Rumble;
        public IntPtr RumbleTriggers;
        public IntPtr SetLED;
        public IntPtr SendEffect;
    }

    static readonly object sync = new object();
    static readonly long[] pressedAt = new long[ButtonCount + 2];
    static readonly bool[] releasePending = new bool[ButtonCount + 2];
    static bool initialized;
    static IntPtr joystick;
    static IntPtr name;
    static delegate* unmanaged<IntPtr, int, byte, int> setVirtualButton;
    static delegate* unmanaged<IntPtr, int, short, int> setVirtualAxis;
    static delegate* unmanaged<void> joystickUpdate;

    /// <summary>Last low-frequency rumble value sent by the game (GamePad.SetVibration).</summary>
    public static ushort LowFrequencyRumble { get; private set; }

    /// <summary>Last high-frequency rumble value sent by the game.</summary>
    public static ushort HighFrequencyRumble { get; private set; }

    /// <summary>
    /// True when the virtual controller is attached.
    /// </summary>
    public static bool IsAttached
    {
        get { return joystick != IntPtr.Zero; }
    }

    /// <summary>
    /// Called by the runtime before Main: attaches the pad in a MonoGame app.
    /// </summary>
    public static void Initialize()
    {
        if (initialized)
        {
            return;
        }
        initialized = true;
        // The hook is inherited by every dotnet process (e.g. the SDK under `dotnet run`): only act in a MonoGame app.
        if (!File.Exists(Path.Combine(AppContext.BaseDirectory, "MonoGame.Framework.dll")))
        {
            return;
        }
        try
        {
            Attach();
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("PadStandIn: no virtual pad: " + e.Message);
        }
    }

    /// <summary>
    /// Presses a button (0-14, SDL game controller order) or a trigger (LeftTrigger, RightTrigger).
    /// </summary>
    public static void Press(int control)
    {
        lock (sync)
        {
            pressedAt[control] = Environment.TickCount64;
            releasePending[control] = false;
        }
        Set(control, true);
    }

    /// <summary>
    /// Releases a button or trigger, at the earliest 50 ms after its press so that one frame sees it.
    /// </summary>
    public static void Release(int control)
    {
        lock (sync)
        {
            if (Environment.TickCount64 - pressedAt[control] < HoldMilliseconds)
            {
                releasePending[control] = true;
                return;
            }
            releasePending[control] = false;
        }
        Set(control, false);
    }

    /// <summary>
    /// Hands pressed and released controls to the game now. A game's loop does this at each SDL event pump; a test
    /// that runs frames with Game.RunOneFrame pumps no events, so it calls this before each frame.
    /// </summary>
    public static void Update()
    {
        if (joystick != IntPtr.Zero)
        {
            joystickUpdate();
        }
    }

    /// <summary>
    /// Sets an axis (0/1 left stick, 2/3 right stick, 4/5 triggers) to a raw SDL value.
    /// </summary>
    public static void SetAxis(int axis, short value)
    {
        if (joystick != IntPtr.Zero)
        {
            setVirtualAxis(joystick, axis, value);
        }
    }

    static void Attach()
    {
        // The same SDL copy as MonoGame: its bundled one on x64, the system's elsewhere.
        string path = RuntimeInformation.ProcessArchitecture == Architecture.X64
            ? Path.Combine(AppContext.BaseDirectory, "runtimes", "linux-x64", "native", "libSDL2-2.0.so.0")
            : "libSDL2-2.0.so.0";
        IntPtr sdl = NativeLibrary.Load(path);
        var initSubSystem = (delegate* unmanaged<uint, int>)NativeLibrary.GetExport(sdl, "SDL_InitSubSystem");
        var attachVirtualEx = (delegate* unmanaged<VirtualJoystickDesc*, int>)NativeLibrary.GetExport(sdl, "SDL_JoystickAttachVirtualEx");
        var joystickOpen = (delegate* unmanaged<int, IntPtr>)NativeLibrary.GetExport(sdl, "SDL_JoystickOpen");
        var addEventWatch = (delegate* unmanaged<IntPtr, IntPtr, void>)NativeLibrary.GetExport(sdl, "SDL_AddEventWatch");
        var getError = (delegate* unmanaged<IntPtr>)NativeLibrary.GetExport(sdl, "SDL_GetError");
        setVirtualButton = (delegate* unmanaged<IntPtr, int, byte, int>)NativeLibrary.GetExport(sdl, "SDL_JoystickSetVirtualButton");
        setVirtualAxis = (delegate* unmanaged<IntPtr, int, short, int>)NativeLibrary.GetExport(sdl, "SDL_JoystickSetVirtualAxis");
        joystickUpdate = (delegate* unmanaged<void>)NativeLibrary.GetExport(sdl, "SDL_JoystickUpdate");

        if (initSubSystem(SDL_INIT_JOYSTICK | SDL_INIT_GAMECONTROLLER) != 0)
        {
            throw new InvalidOperationException(Marshal.PtrToStringUTF8(getError()));
        }
        name = Marshal.StringToHGlobalAnsi("PadStandIn virtual pad");
        var desc = new VirtualJoystickDesc
        {
            Version = 1,
            Type = 1,
            NAxes = AxisCount,
            NButtons = ButtonCount,
            ButtonMask = (1u << ButtonCount) - 1,
            AxisMask = (1u << AxisCount) - 1,
            Name = name,
            Update = (IntPtr)(delegate* unmanaged<IntPtr, void>)&OnUpdate,
            Rumble = (IntPtr)(delegate* unmanaged<IntPtr, ushort, ushort, int>)&OnRumble,
        };
        int index = attachVirtualEx(&desc);
        if (index < 0)
        {
            throw new InvalidOperationException(Marshal.PtrToStringUTF8(getError()));
        }
        IntPtr opened = joystickOpen(index);
        if (opened == IntPtr.Zero)
        {
            throw new InvalidOperationException(Marshal.PtrToStringUTF8(getError()));
        }
        joystick = opened;
        setVirtualAxis(joystick, 4, short.MinValue);
        setVirtualAxis(joystick, 5, short.MinValue);
        addEventWatch((IntPtr)(delegate* unmanaged<IntPtr, IntPtr, int>)&OnEvent, IntPtr.Zero);
    }

    static void Set(int control, bool down)
    {
        if (joystick == IntPtr.Zero)
        {
            return;
        }
        if (control < ButtonCount)
        {
            setVirtualButton(joystick, control, down ? (byte)1 : (byte)0);
        }
        else
        {
            setVirtualAxis(joystick, control - ButtonCount + 4, down ? short.MaxValue : short.MinValue);
        }
    }

    /// <summary>
    /// Control of a key (SDL_Keycode), or -1.
    /// </summary>
    static int ControlOf(int sym)
    {
        switch (sym)
        {
            case 'z': return 0;
            case 'x': return 1;
            case 'a': return 2;
            case 's': return 3;
            case 8: return 4;             // BackSpace
            case 13: return 6;            // Return
            case 'q': return 9;
            case 'w': return 10;
            case 0x40000052: return 11;   // Up
            case 0x40000051: return 12;   // Down
            case 0x40000050: return 13;   // Left
            case 0x4000004F: return 14;   // Right
            case 'e': return LeftTrigger;
            case 'r': return RightTrigger;
            default: return -1;
        }
    }

    /// <summary>
    /// SDL event watch: key events press and release the pad (before the same frame's joystick update).
    /// </summary>
    [UnmanagedCallersOnly]
    static int OnEvent(IntPtr userData, IntPtr sdlEvent)
    {
        uint type = *(uint*)sdlEvent;
        if (type == SDL_KEYDOWN || type == SDL_KEYUP)
        {
            byte repeat = *((byte*)sdlEvent + 13);
            int control = ControlOf(*(int*)((byte*)sdlEvent + 20));
            if (control >= 0 && repeat == 0)
            {
                if (type == SDL_KEYDOWN)
                {
                    Press(control);
                }
                else
                {
                    Release(control);
                }
            }
        }
        return 1;
    }

    /// <summary>
    /// Virtual pad Update callback: releases held-back quick taps once 50 ms have passed.
    /// </summary>
    [UnmanagedCallersOnly]
    static void OnUpdate(IntPtr userData)
    {
        long now = Environment.TickCount64;
        for (int control = 0; control < pressedAt.Length; control++)
        {
            bool release;
            lock (sync)
            {
                release = releasePending[control] && now - pressedAt[control] >= HoldMilliseconds;
                if (release)
                {
                    releasePending[control] = false;
                }
            }
            if (release)
            {
                Set(control, false);
            }
        }
    }

    /// <summary>
    /// Virtual pad Rumble callback: keeps the values so GamePad.SetVibration succeeds.
    /// </summary>
    [UnmanagedCallersOnly]
    static int OnRumble(IntPtr userData, ushort low, ushort high)
    {
        LowFrequencyRumble = low;
        HighFrequencyRumble = high;
        return 0;
    }
}
