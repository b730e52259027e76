// Headless stand-in for Unity's enums KeyCode, SystemLanguage, WrapMode, RigidbodyConstraints, CursorMode, FilterMode, SendMessageOptions.
namespace UnityEngine
{
    public enum KeyCode { RightArrow = 275, LeftArrow = 276 }

    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, ChineseSimplified = 40, ChineseTraditional = 41 }

    public enum WrapMode { Loop = 2, ClampForever = 8 }

    public enum RigidbodyConstraints { FreezeRotation = 112 }

    public enum CursorMode { ForceSoftware = 1 }

    public enum FilterMode { Point }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
