/*
 * Filters each console log call by category and then hands it to UnityEngine.Debug. Every logging
 * entry point carries Conditional("USE_DEBUG"), so calls to it disappear from builds that do not
 * define that symbol. The public Log, LogWarning, LogAssertion and LogError overloads, with or
 * without a category, context or format, all forward to Log_Normal or Log_Format. Those test the
 * category's bits against F_Category, build the text with Get_Message and pick the matching Unity
 * call. Colors and name prefixes live in two shared static tables indexed by the category's lowest
 * set bit, and uncategorised calls count as F_DebugType.Default, which is bit 0.
 */
using System;
using System.Diagnostics;
using UnityEngine;

/// ------------------------------------------------------------ <summary>
/// 전용 디버그 확장 프로그램
/// </summary> ------------------------------------------------------------
public static class G_Debug {
	/// ------------------------------------------------------------ <summary>
	/// 디버그 카테고리
	/// </summary> ------------------------------------------------------------
	[Flags]
	public enum F_DebugType : ulong {
		/// <summary>
		/// A zero category passes every filter check, because zero masked with anything is zero; it
		/// also gets no color and no name.
		/// </summary>
		None	= 0,	// 출력하지 않음
		Default	= 1,
		/// <summary>
		/// As a category, All logs only while every bit of F_Category is set. Its color and prefix
		/// come from bit 0, the same slot as Default.
		/// </summary>
		All = ulong.MaxValue,
	}

    /// <summary>
    /// Starts with all 64 bits set, so every category prints until RemoveFlag clears bits. A
    /// category logs only when all of its bits are set here.
    /// </summary>
    public static ulong F_Category	= ulong.MaxValue;	// 사용할 디버그 기호 등록 (None은 넣지 말아야 한다.)
    /// <summary>
    /// Indexed by bit position 0 to 63. Entries start false, so no category name is printed until
    /// SetPrefix turns it on.
    /// </summary>
    private static bool[]	_CategoryPrefix = new bool [64];	// 카테고리 이름이 출력될지 정하기
	/// <summary>
	/// The first index is the log-type row from GetTypePoint (0 Log, 1 Warning, 2 Assert, 3 Error)
	/// and the second is the bit position. Unset entries are null, which Get_Message treats as no
	/// color.
	/// </summary>
	private static string[,]	_CategoryColor = new string [4, 64];

    /// <summary>
    /// Returns the live array rather than a copy, so writes through it change what GetPrefix reads;
    /// CategoryColor below behaves the same way.
    /// </summary>
    public static bool[] CategoryPrefix { get { return _CategoryPrefix; } }
    // 로그 타입별(Log, Warning, Assert, Error), 카테고리별 색
    public static string[,] CategoryColor { get { return _CategoryColor; } }
    public static bool isDebugBuild { get { return UnityEngine.Debug.isDebugBuild; } }

	// 디버그 보내기전에 #if 쓸 필요없이 [Conditional("USE_DEBUG")]을 붙이면 된다.
	// 문자열 형식이므로 Assmbly Options 만들어서 사용하던가 Scripting Define Symbols에 넣어줘야 한다.
	/// ------------------------------------------------------------ <summary>
	/// 해당 카테고리 없음
	/// </summary> ------------------------------------------------------------
	[Conditional("USE_DEBUG")] 
    public static void Log(object message) {
		// Uncategorised calls are filtered as Default (bit 0), so RemoveFlag(F_DebugType.Default)
		// silences all of them, and they take their color and prefix from slot 0.
		Log_Normal(LogType.Log, F_DebugType.Default, message);
	}
	[Conditional("USE_DEBUG")] 
    public static void Log(object message, UnityEngine.Object context) {
	    Log_Normal(LogType.Log, F_DebugType.Default, message, context);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogWarning(object message) {
	    Log_Normal(LogType.Warning, F_DebugType.Default, message);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogWarning(object message, UnityEngine.Object context) {
	    Log_Normal(LogType.Warning, F_DebugType.Default, message, context);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogAssertion(object message) {
	    // Assert-level text is sent with Debug.LogError, but it is colored from row 2 of
	    // CategoryColor, not from the Error row.
	    Log_Normal(LogType.Assert, F_DebugType.Default, message);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogAssertion(object message, UnityEngine.Object context) {
	    Log_Normal(LogType.Assert, F_DebugType.Default, message, context);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogError(object message) {
	    Log_Normal(LogType.Error, F_DebugType.Default, message);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogError(object message, UnityEngine.Object context) {
	    Log_Normal(LogType.Error, F_DebugType.Default, message, context);
	}

	/// ------------------------------------------------------------ <summary>
	/// 기본 로그
	/// </summary> ------------------------------------------------------------
	[Conditional("USE_DEBUG")] 
    public static void Log(params object[] messageArray) {
		// The elements are joined with no separator, so Log("hp=", 5, "/", 10) prints "hp=5/10"
		// after the marker.
		Log_Normal(LogType.Log, F_DebugType.Default, messageArray);
	}
	[Conditional("USE_DEBUG")] 
    public static void Log(UnityEngine.Object context, params object[] messageArray) {
	    // The context must come first to reach this overload; a UnityEngine.Object placed later in
	    // the array is only concatenated as text.
	    Log_Normal(LogType.Log, F_DebugType.Default, messageArray, context);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogWarning(params object[] messageArray) {
	    Log_Normal(LogType.Warning, F_DebugType.Default, messageArray);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogWarning(UnityEngine.Object context, params object[] messageArray) {
	    Log_Normal(LogType.Warning, F_DebugType.Default, messageArray, context);
	}
	[Conditional("USE_DEBUG")] 
	public static void LogAssertion(params object[] messageArray) {
	    Log_Normal(LogType.Assert, F_DebugType.Default, messageArray);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogAssertion(UnityEngine.Object context, params object[] messageArray) {
        Log_Normal(LogType.Assert, F_DebugType.Default, messageArray, context);
	}
	[Conditional("USE_DEBUG")] 
	public static void LogError(params object[] messageArray) {
		Log_Normal(LogType.Error, F_DebugType.Default, messageArray);
	}
	[Conditional("USE_DEBUG")] 
	public static void LogError(UnityEngine.Object context, params object[] messageArray) {
		Log_Normal(LogType.Error, F_DebugType.Default, messageArray, context);
	}

	/// ------------------------------------------------------------ <summary>
	/// 포맷 로그
	/// </summary> ------------------------------------------------------------
	[Conditional("USE_DEBUG")] 
    public static void LogFormat(string format, params object[] args) {
		// The format string itself is wrapped in the marker, category name and color tags before
		// Unity substitutes args, so placeholders such as {0} still resolve against args.
		Log_Format(LogType.Log, F_DebugType.Default, null, format, args);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogFormat(UnityEngine.Object context, string format, params object[] args) {
	    Log_Format(LogType.Log, F_DebugType.Default, context, format, args);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogWarningFormat(string format, params object[] args) {
	    Log_Format(LogType.Warning, F_DebugType.Default, null, format, args);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogWarningFormat(UnityEngine.Object context, string format, params object[] args) {
	    Log_Format(LogType.Warning, F_DebugType.Default, context, format, args);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogAssertionFormat(string format, params object[] args) {
	    Log_Format(LogType.Assert, F_DebugType.Default, null, format, args);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogAssertionFormat(UnityEngine.Object context, string format, params object[] args) {
	    Log_Format(LogType.Assert, F_DebugType.Default, context, format, args);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogErrorFormat(string format, params object[] args) {
	    Log_Format(LogType.Error, F_DebugType.Default, null, format, args);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogErrorFormat(UnityEngine.Object context, string format, params object[] args) {
	    Log_Format(LogType.Error, F_DebugType.Default, context, format, args);
	}

	/// ------------------------------------------------------------ <summary>
	/// 사용자 로그(카테고리 별)
	/// </summary> ------------------------------------------------------------
	[Conditional("USE_DEBUG")] 
	public static void Log(Enum category, object message) {
		// Any enum type is accepted and only its numeric value is used. Members of different enums
		// that share a bit therefore share the same filter bit, color and prefix slot.
		Log_Normal(LogType.Log, category, message);
    }
	[Conditional("USE_DEBUG")] 
    public static void Log(Enum category, object message, UnityEngine.Object context) {
        Log_Normal(LogType.Log, category, message, context);
    }
	[Conditional("USE_DEBUG")] 
    public static void LogWarning(Enum category, object message) {
        Log_Normal(LogType.Warning, category, message);
    }
	[Conditional("USE_DEBUG")] 
    public static void LogWarning(Enum category, object message, UnityEngine.Object context) {
        Log_Normal(LogType.Warning, category, message, context);
    }
	[Conditional("USE_DEBUG")] 
    public static void LogAssertion(Enum category, object message) {
        Log_Normal(LogType.Assert, category, message);
    }
	[Conditional("USE_DEBUG")] 
    public static void LogAssertion(Enum category, object message, UnityEngine.Object context) {
        Log_Normal(LogType.Assert, category, message, context);
    }
	[Conditional("USE_DEBUG")] 
    public static void LogError(Enum category, object message) {
        Log_Normal(LogType.Error, category, message);
    }
	[Conditional("USE_DEBUG")] 
    public static void LogError(Enum category, object message, UnityEngine.Object context) {
        Log_Normal(LogType.Error, category, message, context);
    }

	/// ------------------------------------------------------------ <summary>
	/// 사용자 로그(카테고리 별)
	/// </summary> ------------------------------------------------------------
	[Conditional("USE_DEBUG")] 
	public static void Log(Enum category, params object[] messageArray) {
		Log_Normal(LogType.Log, category, messageArray);
	}
	[Conditional("USE_DEBUG")] 
    public static void Log(Enum category, UnityEngine.Object context, params object[] messageArray) {
		Log_Normal(LogType.Log, category, messageArray, context);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogWarning(Enum category, params object[] messageArray) {
        Log_Normal(LogType.Warning, category, messageArray);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogWarning(Enum category, UnityEngine.Object context, params object[] messageArray) {
        Log_Normal(LogType.Warning, category, messageArray, context);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogAssertion(Enum category, params object[] messageArray) {
        Log_Normal(LogType.Assert, category, messageArray);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogAssertion(Enum category, UnityEngine.Object context, params object[] messageArray) {
        Log_Normal(LogType.Assert, category, messageArray, context);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogError(Enum category, params object[] messageArray) {
		Log_Normal(LogType.Error, category, messageArray);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogError(Enum category, UnityEngine.Object context, params object[] messageArray) {
		Log_Normal(LogType.Error, category, messageArray, context);
	}

	/// ------------------------------------------------------------ <summary>
	/// 포맷 로그
	/// </summary> ------------------------------------------------------------
	[Conditional("USE_DEBUG")] 
    public static void LogFormat(Enum category, string format, params object[] args) {
		Log_Format(LogType.Log, category, null, format, args);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogFormat(Enum category, UnityEngine.Object context, string format, params object[] args) {
        Log_Format(LogType.Log, category, context, format, args);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogWarningFormat(Enum category, string format, params object[] args) {
        Log_Format(LogType.Warning, category, null, format, args);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogWarningFormat(Enum category, UnityEngine.Object context, string format, params object[] args) {
        Log_Format(LogType.Warning, category, context, format, args);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogAssertionFormat(Enum category, string format, params object[] args) {
        Log_Format(LogType.Assert, category, null, format, args);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogAssertionFormat(Enum category, UnityEngine.Object context, string format, params object[] args) {
        Log_Format(LogType.Assert, category, context, format, args);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogErrorFormat(Enum category, string format, params object[] args) {
		Log_Format(LogType.Error, category, null, format, args);
	}
	[Conditional("USE_DEBUG")] 
    public static void LogErrorFormat(Enum category, UnityEngine.Object context, string format, params object[] args) {
		Log_Format(LogType.Error, category, context, format, args);
	}

	/// ------------------------------------------------------------ <summary>
	/// 사용자 예외
	/// </summary> ------------------------------------------------------------
	[Conditional("USE_DEBUG")]
	public static void LogException(string WorkName, Exception Error) { 
		// A null exception is dropped without output. Otherwise the text is always sent as an
		// error, and no category is tested against F_Category.
		if (Error != null) {
			// For WorkName "Load" the output is Marker_Exception followed by "Load", then the
			// exception message and its stack trace, each on its own line.
			UnityEngine.Debug.LogError(Get_Exception(WorkName, Error));
		}
    }
	[Conditional("USE_DEBUG")]
    public static void LogException(string WorkName, Exception Error, UnityEngine.Object context) {
        if (Error != null) {
            UnityEngine.Debug.LogError(Get_Exception(WorkName, Error), context);
        }
    }

	private static bool HasFlag(this ulong variable) {
		return (variable & 1) == 1;
	}
	private static bool HasFlag(this ulong variable01, Enum variable02, out ulong number02) {
        // A null category converts to 0, so it behaves exactly like None.
        number02 = (variable02 != null) ? Convert.ToUInt64(variable02) : 0;
        // number02가 None이 넘어왔을 수 있다.
        return (variable01 & number02) == number02;
    }
	/// <summary>
	/// OR enables every bit of the value at once, for example an enum value of 6 enables bits 1 and
	/// 2.
	/// </summary>
	public static void AddFlag(Enum variable) {
		F_Category |= Convert.ToUInt64(variable);
	}
	/// <summary>
	/// AND with the complement clears each bit of the value; removing a combined value disables
	/// every member bit it contains.
	/// </summary>
	public static void RemoveFlag(Enum variable) {
		F_Category &= ~Convert.ToUInt64(variable);
	}
	public static void AddFlag(ulong variable) {
		F_Category |= variable;
	}
	public static void RemoveFlag(ulong variable) {
		F_Category &= ~variable;
	}
	/// <summary>
	/// Scans upward from bit 0 and returns the first set position, for example 12 (binary 1100)
	/// gives 2 and 0 gives null. That lowest bit is the slot for color and prefix, so a combined
	/// category takes its settings from its lowest member.
	/// </summary>
	private static byte? GetFirstBit(this ulong number) {
		if (number != 0) {
			for (byte index = 0; index < 64; index++) {
				ulong _bit = 1UL << index;
				if ((number & _bit) == _bit) {
					return index;
				}
			}
		}
		return null;
	}

    public static string GetColor(LogType type, Enum variable) {
	    return GetColor(type, Convert.ToUInt64(variable));
    }
	/// <summary>
	/// A zero value returns an empty string. Otherwise it returns the stored entry, which is null
	/// if it was never set.
	/// </summary>
	public static string GetColor(LogType type, ulong variable) {
		byte? _number = variable.GetFirstBit();
		if (_number == null) {
			return string.Empty;
		}
		return CategoryColor[GetTypePoint(type), (byte)_number];
	}
	public static void SetColor(LogType type, Enum variable, string colorHex) {
		SetColor(type, Convert.ToUInt64(variable), colorHex);
	}
	/// <summary>
	/// A zero value is ignored. A combined value writes only its lowest bit's slot, so
	/// SetColor(LogType.Warning, 6, "#FFAA00") sets CategoryColor[1, 1].
	/// </summary>
	public static void SetColor(LogType type, ulong variable, string colorHex) {
		byte? _number = variable.GetFirstBit();
		if (_number != null) {
			CategoryColor[GetTypePoint(type), (byte)_number] = colorHex;
		}
	}
	/// <summary>
	/// Any other type, including LogType.Exception, falls through to row 0 and uses the Log colors.
	/// </summary>
	private static byte GetTypePoint(LogType type) {
		switch (type) {
			case LogType.Assert:	return 2;
			case LogType.Warning:	return 1;
			case LogType.Error:		return 3;
			case LogType.Log:
			default:				return 0;
		}
	}

	public static bool GetPrefix(Enum variable) {
		return GetPrefix(Convert.ToUInt64(variable));
	}
	/// <summary>
	/// A zero value reports false, so None and null categories never get a name.
	/// </summary>
	public static bool GetPrefix(ulong variable) {
		byte? _number = variable.GetFirstBit();
		if (_number == null) {
            return false;
		}
		return CategoryPrefix[(byte)_number];
	}
	public static void SetPrefix(Enum variable, bool isPrefix) {
		SetPrefix(Convert.ToUInt64(variable), isPrefix);
	}
	/// <summary>
	/// A zero value is ignored, and a combined value only sets the entry for its lowest bit.
	/// </summary>
	public static void SetPrefix(ulong variable, bool isPrefix) {
		byte? _number = variable.GetFirstBit();
		if (_number != null) {
			CategoryPrefix[(byte)_number] = isPrefix;
		}
	}

	/// <summary>
	/// The category is converted before the null test; a null category yields 0 there and then
	/// returns empty at the null check.
	/// </summary>
	private static string GetName(Enum variable) {
		ulong _flag = Convert.ToUInt64(variable);
		if (variable == null || !GetPrefix(_flag)) {
			return string.Empty;
		}
		// Enum.ToString gives the member name. For a combined [Flags] value it lists the names
		// separated by commas, even though the prefix switch was read from the lowest bit only.
		return variable.ToString();
	}

	/// ------------------------------------------------------------ <summary>
	/// 사용자 특화 기능. ▶, ▷
	/// 앞 <color=#FFFFFFFF>▶</color> Exception / 뒤 <color=#FFFFFFFF>▷</color> 그 외 로그
	/// </summary> ------------------------------------------------------------
	public static string Marker = "▷ ";                                      // 로그에 쓰는 Marker Text
    /// <summary>
    /// Get_Exception is the only user of this marker, and Marker starts every other message. Both
    /// are public and read at each call, so assigning them changes all later output.
    /// </summary>
    public static string Marker_Exception = "▶ ";								// Exception에 쓰는 Marker Text

	// 콘솔 (기호 + 카테고리 이름 + 디버그 실제 내용)
	private static string Get_Message(string color, string category, object message) {
		// With no color, the text is Marker, then "[name] " when a name is present, then the
		// message. With color "#FF0000", name "Net" and message "ok", the other branch yields
		// "<color=#FF0000>" + Marker + "[Net] ok</color>".
		if (string.IsNullOrEmpty(color)) {
			return !string.IsNullOrEmpty(category) ? (Marker + "[" + category + "] " + message) : (Marker + message);
		}
		return !string.IsNullOrEmpty(category) ? ("<color=" + color + ">" + Marker + "[" + category + "] " + message + "</color>") : ("<color=" + color + ">" + Marker + message + "</color>");
	}
	private static string Get_Message(string color, string category, params object[] message) {
        // string.Concat joins the ToString of each element with no separator, and null elements
        // add nothing.
        string _Context = string.Concat(message);
		if (string.IsNullOrEmpty(color)) {
			return !string.IsNullOrEmpty(category) ? (Marker + "[" + category + "] " + _Context) : (Marker + _Context);
		}
		return !string.IsNullOrEmpty(category) ? ("<color=" + color + ">" + Marker + "[" + category + "] " + _Context + "</color>") : ("<color=" + color + ">" + Marker + _Context + "</color>");
    }
	private static string Get_Exception(string WorkName, Exception Error) {
        // An exception that was never thrown has a null StackTrace, which the concatenation turns
        // into nothing after the last line break.
        return Marker_Exception + WorkName + "\n" + Error.Message + "\n" + Error.StackTrace;
    }

	/// <summary>
	/// Filters the category first, then looks up the color from the type's row and the category's
	/// lowest bit, adds the name only when its prefix is on, and picks the Unity call by type. A
	/// null context selects the overload without a context.
	/// </summary>
	private static void Log_Normal(LogType type, Enum category, object message, UnityEngine.Object context = null) {
		// The numeric category returned here is reused for the color lookup. When the category's
		// bits are not all enabled, nothing is built or logged.
		if (HasFlag(F_Category, category, out ulong variable)) {
            string _message = Get_Message(GetColor(type, variable), GetName(category), message);
            switch (type) {
		        case LogType.Log: {
				    if (context == null) {
					    UnityEngine.Debug.Log(_message);
				    }
				    else {
					    UnityEngine.Debug.Log(_message, context);
				    }
				    break;
			    }
			    case LogType.Warning: {
				    if (context == null) {
					    UnityEngine.Debug.LogWarning(_message);
				    }
				    else {
					    UnityEngine.Debug.LogWarning(_message, context);
				    }
				    break;
			    }
			    // Assert is written as an error.
			    case LogType.Assert:
			    case LogType.Error:
			    case LogType.Exception: {
				    if (context == null) {
					    UnityEngine.Debug.LogError(_message);
				    }
				    else {
					    UnityEngine.Debug.LogError(_message, context);
				    }
				    break;
			    }
		    }
        }
	}
	/// <summary>
	/// Same flow as the single-message version, but the array reaches the params Get_Message, which
	/// concatenates the elements.
	/// </summary>
	private static void Log_Normal(LogType Type, Enum category, object[] message, UnityEngine.Object context = null) {
		if (HasFlag(F_Category, category, out ulong variable)) {
            string _message = Get_Message(GetColor(Type, variable), GetName(category), message);
            switch (Type) {
		        case LogType.Log: {
				    if (context == null) {
					    UnityEngine.Debug.Log(_message);
				    }
				    else {
					    UnityEngine.Debug.Log(_message, context);
				    }
					break;
				}
				case LogType.Warning: {
					if (context == null) {
						UnityEngine.Debug.LogWarning(_message);
					}
					else {
						UnityEngine.Debug.LogWarning(_message, context);
					}
					break;
				}
				case LogType.Assert:
				case LogType.Error:
				case LogType.Exception: {
					if (context == null) {
						UnityEngine.Debug.LogError(_message);
					}
					else {
						UnityEngine.Debug.LogError(_message, context);
					}
					break;
				}
			}
        }
	}
	/// <summary>
	/// Wraps the format string and then passes args to Unity's format calls. When a context is
	/// present it goes first, matching Unity's LogFormat(context, format, args) order.
	/// </summary>
	private static void Log_Format(LogType Type, Enum category, UnityEngine.Object context, string format, params object[] args) {
		if (HasFlag(F_Category, category, out ulong variable)) {
            // The format is a single string here, so Get_Message's single-object overload wraps it
            // unchanged. Any braces in the format are left for Unity to fill from args.
            string _message = Get_Message(GetColor(Type, variable), GetName(category), format);
            switch (Type) {
		        case LogType.Log: {
				    if (context == null) {
					    UnityEngine.Debug.LogFormat(_message, args);
				    }
				    else {
					    UnityEngine.Debug.LogFormat(context, _message, args);
				    }
					break;
				}
				case LogType.Warning: {
					if (context == null) {
						UnityEngine.Debug.LogWarningFormat(_message, args);
					}
					else {
						UnityEngine.Debug.LogWarningFormat(context, _message, args);
					}
					break;
				}
				case LogType.Assert:
				case LogType.Error:
				case LogType.Exception: {
					if (context == null) {
						UnityEngine.Debug.LogErrorFormat(_message, args);
					}
					else {
						UnityEngine.Debug.LogErrorFormat(context, _message, args);
					}
					break;
				}
			}
        }
    }
}
