// Shared helpers: reply mapping onto entities, safe Base64, cache files, money/time text, widget helpers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using FENVELIX.WelleVik.DeviceInfo;
using FENVELIX.WelleVik.UDID;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Parsed JSON replies (dictionaries, lists and plain values) are turned into entity objects by
/// reflection: GetObject hands a dictionary to MapObject, which finds each member with FindField or
/// a property lookup and converts the value with ConvertValue, which in turn calls MapObject again
/// for nested objects and builds arrays, lists and dictionaries itself. ToPlainValue runs the other
/// way, and with MapObject's allFields mode the pair writes and reads back saved data. The other
/// helpers stand alone: URL-safe Base64, Encrypt3D-wrapped JSON, file work on worker threads with
/// callbacks, money and time text with colour markup, gate-to-frame colours and widget and
/// transform helpers. The only shared state is the read-only FRAME_COLORS table.
/// </summary>
public static class Utils
{
    /// <summary>
    /// These copy the Define.TrainingDifficulty values as int constants, so they can be used in
    /// switch cases and other places that need a compile-time int.
    /// </summary>
    public const int LEVEL_EASY = (int)Define.TrainingDifficulty.Easy;
    public const int LEVEL_NORMAL = (int)Define.TrainingDifficulty.Normal;
    public const int LEVEL_HARD = (int)Define.TrainingDifficulty.Hard;

    public const int PARTNER_NONE = 0;
    public const int PARTNER_FIND = 1;

    /// <summary>
    /// One six-digit hex RGB string per race frame (eight frames, index 0 for frame 1);
    /// GetColorByFrame parses them.
    /// </summary>
    private static readonly string[] FRAME_COLORS = { "ebebeb", "1d1d1d", "c00c0c", "1b3ea3", "dfc518", "208318", "ff8c14", "f08cb4" };

    #region Reply mapping
    /// <summary>
    /// This is an extension on a parsed reply dictionary. Reply mode leaves List&lt;&gt; fields
    /// alone and also sets public properties. A null dictionary makes MapObject return null.
    /// </summary>
    public static T GetObject<T>(this IDictionary data)
    {
        return (T)MapObject(typeof(T), data, false);
    }

    /// <summary>
    /// A new T holding the source object's public field values by name.
    /// </summary>
    public static T GetObject<T>(object source)
    {
        // A dictionary is used as it is. Any other object is first copied into a name-to-value
        // dictionary of its public instance fields, so it maps by field name like a reply.
        IDictionary data = source as IDictionary;
        if (data == null && source != null)
        {
            data = new Dictionary<string, object>();
            foreach (FieldInfo field in source.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                data[field.Name] = field.GetValue(source);
            }
        }
        // A null source leaves data null, and MapObject then returns null.
        return GetObject<T>(data);
    }

    /// <summary>
    /// Holds a later page until every page before it has arrived, then adds the waiting pages to
    /// target in page order; nextPage is the first page not yet added.
    /// </summary>
    public static void AddPageInOrder<T>(Dictionary<int, List<T>> pendingPages, int page, List<T> items, ref int nextPage, List<T> target)
    {
        // Example with nextPage 1: page 2 arrives and is only stored; page 1 then arrives, the
        // loop adds page 1 and then page 2, and nextPage ends at 3. A second copy of a page that
        // is still waiting replaces the earlier copy.
        pendingPages[page] = items;
        // The loop stops at the first gap, so any page after a missing one stays in pendingPages
        // until the gap is filled.
        while (pendingPages.ContainsKey(nextPage))
        {
            target.AddRange(pendingPages[nextPage]);
            pendingPages.Remove(nextPage);
            nextPage++;
        }
    }

    /// <summary>
    /// Each item goes through ConvertValue in reply mode, so a nested dictionary becomes a mapped T
    /// and a number becomes T by the numeric rules. A null list gives an empty list.
    /// </summary>
    public static List<T> GetList<T>(IList data)
    {
        List<T> result = new List<T>();
        if (data != null)
        {
            foreach (object item in data)
            {
                // A value that cannot be converted throws here: unlike MapObject, this loop has no
                // TrySet around it.
                result.Add((T)ConvertValue(item, typeof(T), false));
            }
        }
        return result;
    }

    /// <summary>
    /// Each item becomes one Tuple of up to four strings taken in order. Values after the fourth
    /// are dropped, and the missing ones stay null.
    /// </summary>
    public static List<Tuple> GetListTuple(IList data)
    {
        List<Tuple> result = new List<Tuple>();
        if (data == null)
        {
            return result;
        }
        foreach (object item in data)
        {
            List<string> values = new List<string>();
            // A dictionary item contributes its values in the dictionary's enumeration order and
            // ignores its keys. A list item contributes its elements. Any other item gives a Tuple
            // of four nulls.
            IEnumerable items = item is IDictionary ? (IEnumerable)((IDictionary)item).Values : item as IList;
            if (items != null)
            {
                foreach (object v in items)
                {
                    // Values are written with the invariant culture, so 1.5 becomes "1.5" on every
                    // device.
                    values.Add(v == null ? null : Convert.ToString(v, CultureInfo.InvariantCulture));
                }
            }
            Tuple tuple = new Tuple();
            tuple.item1 = values.Count > 0 ? values[0] : null;
            tuple.item2 = values.Count > 1 ? values[1] : null;
            tuple.item3 = values.Count > 2 ? values[2] : null;
            tuple.item4 = values.Count > 3 ? values[3] : null;
            result.Add(tuple);
        }
        return result;
    }

    /// <summary>
    /// Fills a new instance from a dictionary by member name: public fields and settable properties,
    /// or every instance field when allFields is set (used for saved data).
    /// </summary>
    internal static object MapObject(Type type, IDictionary data, bool allFields)
    {
        // Example: a "level" entry sets a public level field. When no such field exists, reply
        // mode tries a writable, non-indexed property with that name.
        if (data == null)
        {
            return null;
        }
        // A type without a parameterless constructor is still created, but without running a
        // constructor (see CreateInstance).
        object obj = CreateInstance(type);
        // allFields adds non-public fields, so private state written by ToPlainValue can be read
        // back.
        BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | (allFields ? BindingFlags.NonPublic : 0);
        foreach (DictionaryEntry entry in data)
        {
            string name = Convert.ToString(entry.Key, CultureInfo.InvariantCulture);
            // The lookup tries the exact name first and then ignores case, so a key "Level" still
            // finds a field named level.
            FieldInfo field = FindField(type, name, flags);
            // A reply's lists are left as the entity holds them: the API handlers fill them themselves (HorseAPI appends to
            // them), so mapping them here would count each entry twice.
            if (field != null && !allFields && field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>))
            {
                continue;
            }
            if (field != null)
            {
                // A value that fails to convert or set is logged and skipped, so the other members
                // are still filled.
                TrySet(() => field.SetValue(obj, ConvertValue(entry.Value, field.FieldType, allFields)));
                continue;
            }
            if (!allFields)
            {
                // Properties are looked up only in reply mode; saved data goes through fields
                // alone.
                PropertyInfo prop = type.GetProperty(name, flags) ?? type.GetProperty(name, flags | BindingFlags.IgnoreCase);
                if (prop != null && prop.CanWrite && prop.GetSetMethod() != null && prop.GetIndexParameters().Length == 0)
                {
                    TrySet(() => prop.SetValue(obj, ConvertValue(entry.Value, prop.PropertyType, allFields), null));
                }
            }
        }
        return obj;
    }

    private static FieldInfo FindField(Type type, string name, BindingFlags flags)
    {
        // The walk goes from the type down through its base types, one declared level at a time.
        // This way private fields of base classes are found too, which a single GetField with
        // NonPublic would miss. The first match, nearest the derived type, wins.
        for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
        {
            FieldInfo field = t.GetField(name, flags | BindingFlags.DeclaredOnly) ?? t.GetField(name, flags | BindingFlags.DeclaredOnly | BindingFlags.IgnoreCase);
            // Static fields are skipped, so a reply key can never overwrite shared state.
            if (field != null && !field.IsStatic)
            {
                return field;
            }
        }
        return null;
    }

    private static void TrySet(Action set)
    {
        try
        {
            set();
        }
        catch (Exception e)
        {
            // For a reflection call the real error sits in InnerException, so its message is
            // logged when there is one.
            Debug.LogWarning("Utils: value not mapped: " + (e.InnerException ?? e).Message);
        }
    }

    internal static object CreateInstance(Type type)
    {
        // Value types, and classes with a parameterless constructor of any visibility, go through
        // Activator; passing true lets a private constructor be used.
        if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
        {
            return Activator.CreateInstance(type, true);
        }
        // GetUninitializedObject runs neither a constructor nor the field initializers, so every
        // field starts at its default until the mapping fills it.
        return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
    }

    /// <summary>
    /// Converts a parsed JSON value (dictionaries, lists, numbers, strings, bools) to the given type.
    /// </summary>
    internal static object ConvertValue(object value, Type type, bool allFields)
    {
        // A Nullable<T> target is converted as T. A null value, though, stays null for it rather
        // than becoming default(T).
        Type underlying = Nullable.GetUnderlyingType(type);
        if (value == null)
        {
            // A null value gives 0, false or a zeroed struct for a non-nullable value type, and
            // null for every other type.
            return type.IsValueType && underlying == null ? Activator.CreateInstance(type) : null;
        }
        if (underlying != null)
        {
            type = underlying;
        }
        if (type == typeof(object))
        {
            return value;
        }
        if (type == typeof(string))
        {
            // A nested object or array wanted as a string is turned back into JSON text. A bool
            // becomes lowercase "true" or "false", not the "True" that Convert.ToString gives.
            if (value is IDictionary || value is IList)
            {
                return Json.Serialize(value);
            }
            return value is bool ? ((bool)value ? "true" : "false") : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
        // An empty string means "no value" for any target that is not a string, so it gives the
        // default instead of failing to parse.
        if (value is string && ((string)value).Length == 0 && type != typeof(string))
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
        if (type.IsEnum)
        {
            string text = value as string;
            long number = 0;
            // A numeric string such as "3" goes to Enum.ToObject like a number does. Any other
            // string is parsed as a member name, ignoring case, and an unknown name throws.
            if (text != null && !long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                return Enum.Parse(type, text, true);
            }
            return Enum.ToObject(type, text != null ? number : Convert.ToInt64(value, CultureInfo.InvariantCulture));
        }
        if (type == typeof(bool))
        {
            string text = value as string;
            if (text != null)
            {
                double d;
                // A string counts as true when it holds a non-zero number ("1", "0.5") or the word
                // true in any case. Anything else, "yes" for example, is false.
                return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d != 0 : text.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return value is bool ? (bool)value : Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
        }
        if (type.IsPrimitive || type == typeof(decimal))
        {
            string text = value as string;
            if (text != null)
            {
                text = text.Trim();
                if (text.Length == 0)
                {
                    return Activator.CreateInstance(type);
                }
                // An integer target given "12.7" or "1e3" is first parsed as a double and then
                // truncated below, so it becomes 12 or 1000. Example: "42" goes straight to
                // ChangeType.
                if (type != typeof(float) && type != typeof(double) && type != typeof(decimal) && text.IndexOfAny(new[] { '.', 'e', 'E' }) >= 0)
                {
                    value = double.Parse(text, CultureInfo.InvariantCulture);
                }
                else
                {
                    return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                }
            }
            if (value is bool)
            {
                // A bool becomes 1 or 0 so that any numeric target can take it.
                value = (bool)value ? 1 : 0;
            }
            if ((value is double || value is float) && type != typeof(float) && type != typeof(double) && type != typeof(decimal))
            {
                // Fractions are cut toward zero for integer targets: 2.9 gives 2 and -2.9 gives
                // -2. A value out of the target's range, 300 into a byte for example, still makes
                // ChangeType throw.
                value = Math.Truncate(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
        if (type == typeof(DateTime))
        {
            // A string is parsed with the invariant culture, so the round-trip "o" text from
            // ToPlainValue reads back.
            return value is DateTime ? value : DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture);
        }
        // This check comes after the primitive and string branches, so only values that really
        // need no conversion return unchanged here.
        if (type.IsInstanceOfType(value))
        {
            return value;
        }
        if (type.IsArray && value is IList)
        {
            IList source = (IList)value;
            // Each element is converted on its own, so a list of dictionaries becomes an array of
            // mapped objects.
            Array array = Array.CreateInstance(type.GetElementType(), source.Count);
            for (int i = 0; i < source.Count; i++)
            {
                array.SetValue(ConvertValue(source[i], type.GetElementType(), allFields), i);
            }
            return array;
        }
        if (value is IDictionary && typeof(IDictionary).IsAssignableFrom(type) || value is IDictionary && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IDictionary<,>))
        {
            Type[] args = type.IsGenericType ? type.GetGenericArguments() : new[] { typeof(object), typeof(object) };
            // An interface or abstract target gets a concrete Dictionary. Object keys become
            // string keys, since parsed JSON keys are strings.
            Type dictType = type.IsInterface || type.IsAbstract ? typeof(Dictionary<,>).MakeGenericType(args[0] == typeof(object) ? typeof(string) : args[0], args[1]) : type;
            IDictionary dict = (IDictionary)CreateInstance(dictType);
            Type[] dictArgs = dictType.IsGenericType ? dictType.GetGenericArguments() : args;
            foreach (DictionaryEntry entry in (IDictionary)value)
            {
                dict[ConvertValue(entry.Key, dictArgs[0], allFields)] = ConvertValue(entry.Value, dictArgs[1], allFields);
            }
            return dict;
        }
        if (value is IList && typeof(IEnumerable).IsAssignableFrom(type))
        {
            Type element = type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
            // An IList<T> or IEnumerable<T> target gets a List<T>. For a non-generic target the
            // elements stay as objects. Strings never reach this point because they are handled
            // above.
            Type listType = type.IsInterface || type.IsAbstract ? typeof(List<>).MakeGenericType(element) : type;
            IList list = (IList)CreateInstance(listType);
            foreach (object item in (IList)value)
            {
                list.Add(ConvertValue(item, element, allFields));
            }
            return list;
        }
        if (value is IDictionary)
        {
            // A dictionary aimed at any other class or struct is mapped member by member in the
            // same mode, which is how nested entities get built.
            return MapObject(type, (IDictionary)value, allFields);
        }
        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Turns an object into dictionaries, lists and plain values (all instance fields of objects).
    /// </summary>
    internal static object ToPlainValue(object value, int depth = 0)
    {
        // Plain values are returned before the depth check, so the cut-off only ever drops
        // containers and objects.
        if (value == null || value is string || value is bool || value.GetType().IsPrimitive || value is decimal)
        {
            return value;
        }
        // Nesting deeper than 32 gives null, so an object graph with a cycle ends instead of
        // recursing forever.
        if (depth > 32)
        {
            return null;
        }
        if (value is Enum)
        {
            // Enums are written as member names and DateTime as round-trip "o" text; ConvertValue
            // reads both forms back.
            return value.ToString();
        }
        if (value is DateTime)
        {
            return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
        }
        if (value is IDictionary)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            foreach (DictionaryEntry entry in (IDictionary)value)
            {
                // Keys are made strings so the result serialises as a JSON object.
                dict[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = ToPlainValue(entry.Value, depth + 1);
            }
            return dict;
        }
        if (value is IEnumerable)
        {
            List<object> list = new List<object>();
            foreach (object item in (IEnumerable)value)
            {
                list.Add(ToPlainValue(item, depth + 1));
            }
            return list;
        }
        if (value is Delegate || value is UnityEngine.Object)
        {
            // Delegates and engine objects have no plain form and are written as null.
            return null;
        }
        Dictionary<string, object> fields = new Dictionary<string, object>();
        for (Type t = value.GetType(); t != null && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // The walk starts at the derived type, so a base field that shares a name with a
                // derived field is skipped. Fields marked NonSerialized and delegate-typed fields
                // are left out.
                if (!field.IsNotSerialized && !fields.ContainsKey(field.Name) && !typeof(Delegate).IsAssignableFrom(field.FieldType))
                {
                    fields[field.Name] = ToPlainValue(field.GetValue(value), depth + 1);
                }
            }
        }
        return fields;
    }

    #endregion

    #region Base64 and encrypted data
    public static string EncodeSafeBase64(byte[] data)
    {
        // The padding is dropped and '+' and '/' are swapped for '-' and '_', so the text fits in
        // URLs and file names. Example: a single byte gives four characters ending in "==", which
        // end up as two.
        return Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }

    public static string EncodeSafeBase64(string text)
    {
        return EncodeSafeBase64(Encoding.UTF8.GetBytes(text ?? string.Empty));
    }

    public static byte[] DecodeSafeBase64(string text)
    {
        string base64 = text.Replace('-', '+').Replace('_', '/');
        // The padding is put back up to a multiple of four: a length of 2 gets "==" and a length
        // of 8 gets nothing. A length one past a multiple of four is not valid Base64, and
        // FromBase64String throws for it.
        return Convert.FromBase64String(base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '='));
    }

    public static string DecodeSafeFromBase64(string text)
    {
        return Encoding.UTF8.GetString(DecodeSafeBase64(text));
    }

    public static string GetEncryptedFromData(Dictionary<string, object> data)
    {
        // The dictionary is serialised to JSON and then encrypted, which is the form
        // GetValueFromEncrypted reads.
        return Encrypt3D.Encrypt(Json.Serialize(data));
    }

    /// <summary>
    /// Reads one value from an encrypted JSON object such as a token; default(T) when it cannot.
    /// </summary>
    public static T GetValueFromEncrypted<T>(string encrypted, string key)
    {
        try
        {
            IDictionary data = Json.Deserialize(Encrypt3D.Decrypt(encrypted)) as IDictionary;
            if (data != null && data.Contains(key))
            {
                // Decryption, JSON and conversion errors all end in the catch below, so a bad
                // token gives default(T) instead of throwing. A missing key gives default(T) as
                // well.
                return (T)ConvertValue(data[key], typeof(T), false);
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("GetValueFromEncrypted: " + e.Message);
        }
        return default(T);
    }
    #endregion

    #region Files
    public static string CachePath
    {
        get
        {
            string path = Application.temporaryCachePath;
            // The folder is checked and created again on every read, so callers can write into it
            // straight away.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }
    }

    /// <summary>
    /// Writes on a worker thread; the callback runs on the main thread unless callbackOnMainThread is false.
    /// </summary>
    public static void WriteByteToFileAync(string path, byte[] data, Action<bool> callback, bool callbackOnMainThread = true)
    {
        Task.Run(() =>
        {
            bool status = true;
            try
            {
                string folder = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(folder))
                {
                    // Missing parent folders are created first. A null data array writes an empty
                    // file.
                    Directory.CreateDirectory(folder);
                }
                File.WriteAllBytes(path, data ?? new byte[0]);
            }
            catch (Exception e)
            {
                status = false;
                Debug.LogWarning("WriteByteToFileAync: " + e.Message);
            }
            if (callback != null)
            {
                if (callbackOnMainThread)
                {
                    // Unity objects may only be used on the main thread, so the default posts the
                    // result there through Engine.Post. With false, the callback runs on the
                    // worker thread.
                    Engine.Post(() => callback(status));
                }
                else
                {
                    callback(status);
                }
            }
        });
    }

    public static void WriteTextToFileAsync(string path, string text)
    {
        // Nothing is told when the write ends; a failure only shows up as a logged warning.
        WriteByteToFileAync(path, Encoding.UTF8.GetBytes(text ?? string.Empty), null);
    }

    /// <summary>
    /// Reads and parses a JSON file on a worker thread; the callback (on that thread) gets null on failure.
    /// </summary>
    public static void ReadFileIntoDictAsync(string path, Action<IDictionary> callback)
    {
        Task.Run(() =>
        {
            IDictionary dict = null;
            try
            {
                // A file whose top level is not a JSON object gives null as well, just like a
                // missing or unreadable file.
                dict = Json.Deserialize(File.ReadAllText(path, Encoding.UTF8)) as IDictionary;
            }
            catch (Exception e)
            {
                Debug.LogWarning("ReadFileIntoDictAsync: " + e.Message);
            }
            if (callback != null)
            {
                // This still runs on the worker thread, so the callback has to hand any Unity work
                // over to the main thread itself.
                callback(dict);
            }
        });
    }

    /// <summary>
    /// Answers a request from a JSON file under Resources instead of the server.
    /// </summary>
    public static void FakeServerData(string resourcePath, DelegateHttpCallbackDictionary callback)
    {
        TextAsset asset = Resources.Load<TextAsset>(resourcePath);
        IDictionary json = asset != null ? Json.Deserialize(asset.text) as IDictionary : null;
        if (callback != null)
        {
            if (json == null)
            {
                // A missing asset, or text that is not a JSON object, follows the error shape of
                // the callback: an error code and message, with no data.
                callback("error", "No data: " + resourcePath, null);
            }
            else
            {
                // When the file wraps its payload under the reply's data key, only that payload is
                // passed on, as a server reply would be. Otherwise the whole object is passed.
                callback(null, null, json[TextDefine.HTTP.DATA] as IDictionary ?? json);
            }
        }
    }
    #endregion

    #region Device and application
    public static string GetDeviceInformation()
    {
        DeviceInfoService device = new DeviceInfoService();
        UDIDService udid = new UDIDService();
        Dictionary<string, object> info = new Dictionary<string, object>();
        info.Add("mac_address", device.AddressMac);
        info.Add("imei", device.ImeiNumber);
        info.Add("device_name", device.DeviceName);
        // The udid entry is an empty string when the UDID service is not initialized. All five
        // keys are always present.
        info.Add("udid", udid.IsInitialized ? udid.UDIDValue : string.Empty);
        info.Add("os", SystemInfo.operatingSystem);
        return Json.Serialize(info);
    }

    public static void QuitGame()
    {
        Application.Quit();
    }

    public static void OpenFacebookPage()
    {
        Application.OpenURL(TextDefine.FACEBOOK_FANAGE_URL);
    }

    public static void OpenTwitterPage()
    {
        Application.OpenURL(TextDefine.TWITTER_URL);
    }

    public static bool IsUrlValid(string url)
    {
        Uri uri;
        return !string.IsNullOrEmpty(url) && Uri.TryCreate(url, UriKind.Absolute, out uri)
            && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
    }

    /// <summary>
    /// Escapes spaces and other characters that may not stand in a URL.
    /// </summary>
    public static string ConvertUrl(string url)
    {
        Uri uri;
        if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
        {
            // Text that is not an absolute URL only has its spaces replaced. A null or empty
            // string is returned unchanged.
            return string.IsNullOrEmpty(url) ? url : url.Replace(" ", "%20");
        }
        return uri.AbsoluteUri;
    }

    public static bool CheckSupportBlur()
    {
        // Blur needs render textures on a GPU; none here.
        return false;
    }
    #endregion

    #region Text
    public static string ConvertMoney(long money)
    {
        // Groups of three digits with invariant commas: 1234567 gives "1,234,567" and -1234 gives
        // "-1,234".
        return money.ToString("#,0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Japanese units: 123456789 gives "1億2345万6789", 30000 gives "3万".
    /// </summary>
    public static string ConvertMoneyToOkuAndMan(long money)
    {
        return ToOkuAndMan(money, "0");
    }

    /// <summary>
    /// As ConvertMoneyToOkuAndMan with digit grouping in each unit: 123456789 gives "1億2,345万6,789".
    /// </summary>
    public static string ConvertMoneyToOkuAndManPresent(long money)
    {
        return ToOkuAndMan(money, "#,0");
    }

    private static string ToOkuAndMan(long money, string format)
    {
        // Zero is handled first because every part below would be 0 and skipped, which would leave
        // an empty string.
        if (money == 0)
        {
            return "0";
        }
        // The parts are taken from the absolute value and one "-" goes in front, so every unit
        // stays positive. long.MinValue has no absolute value, so Math.Abs throws
        // OverflowException for it.
        long abs = Math.Abs(money);
        long oku = abs / Define.OKU_YEN;
        long man = abs % Define.OKU_YEN / Define.ICHI_MAN;
        long rest = abs % Define.ICHI_MAN;
        StringBuilder text = new StringBuilder(money < 0 ? "-" : string.Empty);
        // A part equal to 0 is left out together with its unit, so no "0万" appears between the
        // other parts.
        if (oku > 0)
        {
            text.Append(oku.ToString(format, CultureInfo.InvariantCulture)).Append("億");
        }
        if (man > 0)
        {
            text.Append(man.ToString(format, CultureInfo.InvariantCulture)).Append("万");
        }
        if (rest > 0)
        {
            text.Append(rest.ToString(format, CultureInfo.InvariantCulture));
        }
        return text.ToString();
    }

    public static string GetFormatedMoney(long money)
    {
        // This gives the same result as ConvertMoneyToOkuAndMan, with no digit grouping.
        return ConvertMoneyToOkuAndMan(money);
    }

    public static string SetColor(string hexColor, string text)
    {
        // This is NGUI colour markup: "[ff0000]" opens the colour and "[-]" closes it. hexColor is
        // expected without a leading '#'.
        return string.Format("[{0}]{1}[-]", hexColor, text);
    }

    public static string ColorToHex(Color color)
    {
        // Each channel is clamped to 0..1 and scaled to 0..255. Example: (1, 0.5, 0) gives
        // "ff8000", since 127.5 rounds to the even 128. Alpha is not included.
        return string.Format("{0:x2}{1:x2}{2:x2}", Mathf.RoundToInt(Mathf.Clamp01(color.r) * 255f),
            Mathf.RoundToInt(Mathf.Clamp01(color.g) * 255f), Mathf.RoundToInt(Mathf.Clamp01(color.b) * 255f));
    }

    public static string ConvertTimeToString(int seconds, string color)
    {
        return ConvertTimeToString(seconds, new string[] { color, color });
    }

    /// <summary>
    /// "H時間M分S秒" with the numbers in colors[0] and the units in colors[1].
    /// </summary>
    public static string ConvertTimeToString(int seconds, string[] colors)
    {
        // Negative seconds show as zero. Hours do not wrap at 24: 90000 seconds shows 25 hours.
        seconds = Math.Max(0, seconds);
        string number = colors != null && colors.Length > 0 ? colors[0] : null;
        // With a single colour, the units take the number colour. A null or empty colour leaves
        // that text without markup.
        string unit = colors != null && colors.Length > 1 ? colors[1] : number;
        Func<string, string, string> paint = (c, t) => string.IsNullOrEmpty(c) ? t : SetColor(c, t);
        // Example: 3725 seconds gives 1 hour, 2 minutes and 5 seconds, each number followed by its
        // TextDefine unit.
        return paint(number, (seconds / 3600).ToString()) + paint(unit, TextDefine.CHARACTER_HOUR)
            + paint(number, (seconds / 60 % 60).ToString()) + paint(unit, TextDefine.CHARACTER_MINUTE)
            + paint(number, (seconds % 60).ToString()) + paint(unit, TextDefine.TEXT_SECOND);
    }

    public static string CalculateSkillLevel(int level)
    {
        return "Lv." + level;
    }

    public static string GetFacilityNameByType(int type)
    {
        switch (type)
        {
            case Define.facility_type.GRASS_TRAINING: return TextDefine.LABEL_TRAINING_GRASS_TRACK;
            case Define.facility_type.DIRT_TRAINING: return TextDefine.LABEL_TRAINING_DIRT_TRACK;
            case Define.facility_type.GATE_TRAINING: return TextDefine.LABEL_TRAINING_GATE_TRACK;
            case Define.facility_type.SLOPE_TRAINING: return TextDefine.LABEL_TRAINING_UPHILL_TRACK;
            case Define.facility_type.WOOD_TRAINING: return TextDefine.LABEL_TRAINING_WOODCHIP_TRACK;
            case Define.facility_type.POLY_TRAINING: return TextDefine.LABEL_TRAINING_POLY_TRACK;
            case Define.facility_type.POOL_TRAINING: return TextDefine.LABEL_TRAINING_POOL_TRACK;
            case Define.facility_type.HEATED_POOL: return TextDefine.LABEL_TRAINING_HEATED_POOL;
            case Define.facility_type.OBSTACLE: return TextDefine.LABEL_TRAINING_OBSTACLE;
            case Define.facility_type.TREADMILL_TRAINING: return TextDefine.LABEL_TRAINING_TREADMILL_TRACK;
            case Define.facility_type.WATERTREADMILL_TRAINING: return TextDefine.LABEL_TRAINING_WATER_TREADMILL_TRACK;
            case Define.facility_type.FORREST_TRAINING: return TextDefine.LABEL_TRAINING_FOREST_TRACK;
            default: return TextDefine.LABEL_NO_DATA;
        }
    }

    /// <summary>
    /// Position of a grade ("G-" .. "SSS") in TextDefine.LABEL_STATS_LEVEL; 0 when unknown.
    /// </summary>
    public static int GetStatsRank(string rank)
    {
        // IndexOf gives -1 for an unknown grade, and this turns it into 0. As a result, an unknown
        // grade and the first grade in the table both give 0.
        return Math.Max(0, Array.IndexOf(TextDefine.LABEL_STATS_LEVEL, rank));
    }

    public static string SetEmoByFaceIndex(int face)
    {
        return Define.GetHorseEmotionSpriteName(face);
    }

    /// <summary>
    /// Face index (Define.HorseEmotion) for a condition value, held to the defined range.
    /// </summary>
    public static int GetMoodByCondition(int condition)
    {
        return Mathf.Clamp(condition, (int)Define.HorseEmotion.Marvelous, (int)Define.HorseEmotion.Hell);
    }

    public static void logObject(object obj)
    {
        // ToPlainValue runs first, so the log shows private fields and enum names rather than the
        // object's ToString.
        Debug.Log(Json.Serialize(ToPlainValue(obj)));
    }

    public static void PrintObject(object obj, bool isShowField, bool isShowProperty)
    {
        if (obj == null)
        {
            Debug.Log("null");
            return;
        }
        StringBuilder text = new StringBuilder(obj.GetType().Name);
        if (isShowField)
        {
            foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                text.AppendFormat("\n{0} = {1}", field.Name, field.GetValue(obj));
            }
        }
        if (isShowProperty)
        {
            foreach (PropertyInfo prop in obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (prop.CanRead && prop.GetIndexParameters().Length == 0)
                {
                    object value;
                    // A getter that throws is shown by its exception type name, so one bad
                    // property does not stop the dump.
                    try { value = prop.GetValue(obj, null); } catch (Exception e) { value = e.GetType().Name; }
                    text.AppendFormat("\n{0} = {1}", prop.Name, value);
                }
            }
        }
        Debug.Log(text.ToString());
    }
    #endregion

    #region Race frames
    /// <summary>
    /// Frame (1..8) of a gate: horses spread over eight frames, the later frames holding the extra ones.
    /// </summary>
    public static int GetFrameNo(int gateNo, int totalHorse)
    {
        if (totalHorse <= 8)
        {
            // With eight horses or fewer, each gate is its own frame.
            return Mathf.Clamp(gateNo, 1, 8);
        }
        int gate = 0;
        for (int frame = 1; frame <= 8; frame++)
        {
            // Each frame holds totalHorse / 8 gates, and the last totalHorse % 8 frames hold one
            // more. Example with 10 horses: frames 1 to 6 hold one gate each and frames 7 and 8
            // hold two, so gate 7 is in frame 7 and gate 9 is in frame 8.
            gate += totalHorse / 8 + (frame > 8 - totalHorse % 8 ? 1 : 0);
            if (gateNo <= gate)
            {
                return frame;
            }
        }
        return 8;
    }

    public static Color GetColorByFrame(int frameIndex)
    {
        // The index is clamped, so an out-of-range frame takes the first or last colour. The hex
        // text is then split into its red, green and blue bytes.
        int rgb = int.Parse(FRAME_COLORS[Mathf.Clamp(frameIndex, 0, FRAME_COLORS.Length - 1)], NumberStyles.HexNumber);
        return new Color((rgb >> 16 & 0xff) / 255f, (rgb >> 8 & 0xff) / 255f, (rgb & 0xff) / 255f);
    }

    public static Color GetColorByGate(int gateNo, int totalHorse)
    {
        // Frames are numbered from 1 and the table from 0, hence the - 1.
        return GetColorByFrame(GetFrameNo(gateNo, totalHorse) - 1);
    }
    #endregion

    #region Objects and widgets
    public static void DestroyAllChilren(Transform parent)
    {
        if (parent == null)
        {
            return;
        }
        // The loop runs backwards because detaching a child shifts the indexes of the later ones.
        // Children are detached before Destroy because Destroy only takes effect at the end of the
        // frame; this way childCount drops at once for code that runs in the same frame.
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Transform child = parent.GetChild(i);
            child.parent = null;
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    public static int GetActiveChildCount(Transform parent)
    {
        int count = 0;
        for (int i = 0; i < parent.childCount; i++)
        {
            // activeSelf counts children that are switched on even while the parent itself is
            // inactive. The Hierarchy variant below counts only children that are really active in
            // the scene.
            if (parent.GetChild(i).gameObject.activeSelf)
            {
                count++;
            }
        }
        return count;
    }

    public static int GetActiveChildCountHierarchy(Transform parent)
    {
        int count = 0;
        for (int i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i).gameObject.activeInHierarchy)
            {
                count++;
            }
        }
        return count;
    }

    public static void DestroyDesposableParticles()
    {
        // This finds only active objects with the tag. Unity throws if the tag is not defined in
        // the project.
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("DesposableParticle"))
        {
            UnityEngine.Object.Destroy(go);
        }
    }

    public static T CopyComponent<T>(T original, GameObject destination) where T : Component
    {
        // AddComponent may already run the new component's Awake before the field values below are
        // copied over.
        T copy = destination.AddComponent<T>();
        // Only fields declared on T and its script base classes are copied; the walk stops at
        // MonoBehaviour or Component so engine-side state is left alone. Fields added by a
        // subclass of T that original may be are not copied.
        for (Type t = typeof(T); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                field.SetValue(copy, field.GetValue(original));
            }
        }
        return copy;
    }

    /// <summary>
    /// Tints every widget under the transform, keeping each widget's alpha.
    /// </summary>
    public static void ChangeWidgetColor(Transform root, Color color, bool includeInactive = true)
    {
        foreach (UIWidget widget in root.GetComponentsInChildren<UIWidget>(includeInactive))
        {
            // Only the RGB channels are replaced, so widgets that are faded keep their
            // transparency.
            widget.color = new Color(color.r, color.g, color.b, widget.color.a);
        }
    }

    public static void ChangeWidgetAlpha(Transform root, float alpha, bool includeInactive = true)
    {
        foreach (UIWidget widget in root.GetComponentsInChildren<UIWidget>(includeInactive))
        {
            Color color = widget.color;
            color.a = alpha;
            widget.color = color;
        }
    }

    /// <summary>
    /// Native size, then scaled to the given height keeping the aspect ratio.
    /// </summary>
    public static void MakePixelPerfect(UIWidget widget, float height)
    {
        if (widget == null)
        {
            return;
        }
        widget.MakePixelPerfect();
        AutoScaleHeight(widget, height);
    }

    public static void AutoScaleHeight(UIWidget widget, float height)
    {
        // A zero height is skipped, since it would divide by zero; a target height of zero or less
        // changes nothing.
        if (widget == null || height <= 0 || widget.height <= 0)
        {
            return;
        }
        // The width is scaled by the same ratio: a 200x100 widget asked for height 50 becomes
        // 100x50.
        widget.width = Mathf.RoundToInt(widget.width * height / widget.height);
        widget.height = Mathf.RoundToInt(height);
    }

    public static void ReleaseTexture(UITexture texture)
    {
        if (texture != null)
        {
            // Only the reference is cleared; the texture object itself is not destroyed here.
            texture.mainTexture = null;
        }
    }

    public static void ReleaseTexture(Material material)
    {
        if (material != null)
        {
            material.mainTexture = null;
        }
    }

    /// <summary>
    /// Screen size in UI units: the UIRoot's manual height over the screen's pixel height.
    /// </summary>
    public static Vector2 GetSizeOfScreen(Camera camera)
    {
        // The UIRoot above the camera is used first, then any UIRoot in the scene. Without one,
        // the scale is 1 and the size is in pixels.
        UIRoot root = camera != null ? camera.GetComponentInParent<UIRoot>() : null;
        if (root == null)
        {
            root = UnityEngine.Object.FindObjectOfType<UIRoot>();
        }
        // Example: a manual height of 640 on a 1280x720 screen gives a scale of about 0.889, so
        // the size is about 1138x640.
        float scale = root != null && root.manualHeight > 0 && Screen.height > 0 ? (float)root.manualHeight / Screen.height : 1f;
        return new Vector2(Screen.width * scale, Screen.height * scale);
    }

    /// <summary>
    /// Adds a child widget spanning the list's children so a scroll view can measure the list.
    /// </summary>
    public static GameObject CreateBoundList(GameObject list)
    {
        float minX = 0, minY = 0, maxX = 0, maxY = 0;
        bool first = true;
        // Only active widgets count, and the list's own widget is included if it has one. The
        // previous BoundList is skipped so it cannot make the new bounds larger.
        foreach (UIWidget widget in list.GetComponentsInChildren<UIWidget>(false))
        {
            if (widget.gameObject.name == "BoundList")
            {
                continue;
            }
            // Each widget is placed in the list's local space by its transform position, and half
            // its size is added on each side.
            Vector3 pos = list.transform.InverseTransformPoint(widget.transform.position);
            float halfW = widget.width * 0.5f, halfH = widget.height * 0.5f;
            minX = first ? pos.x - halfW : Mathf.Min(minX, pos.x - halfW);
            maxX = first ? pos.x + halfW : Mathf.Max(maxX, pos.x + halfW);
            minY = first ? pos.y - halfH : Mathf.Min(minY, pos.y - halfH);
            maxY = first ? pos.y + halfH : Mathf.Max(maxY, pos.y + halfH);
            first = false;
        }
        Transform old = list.transform.Find("BoundList");
        if (old != null)
        {
            // An earlier BoundList is detached and destroyed, so repeated calls leave exactly one
            // under the list.
            DestroyObject(old.gameObject);
        }
        GameObject bound = new GameObject("BoundList");
        bound.transform.parent = list.transform;
        bound.transform.localScale = Vector3.one;
        bound.transform.localPosition = new Vector3((minX + maxX) * 0.5f, (minY + maxY) * 0.5f, 0f);
        UIWidget boundWidget = bound.AddComponent<UIWidget>();
        // The size is at least 2 units each way, so a list with no active widgets still gets a
        // small widget at its origin.
        boundWidget.width = Mathf.Max(2, Mathf.RoundToInt(maxX - minX));
        boundWidget.height = Mathf.Max(2, Mathf.RoundToInt(maxY - minY));
        return bound;
    }

    private static void DestroyObject(GameObject go)
    {
        go.transform.parent = null;
        UnityEngine.Object.Destroy(go);
    }

    /// <summary>
    /// Blinks the object's alpha between from and to.
    /// </summary>
    public static void TweenEffectItemSkill(GameObject go, float from, float to, float duration, UITweener.Style style)
    {
        // Begin sets up or reuses the object's TweenAlpha. The values are then set again and the
        // tween is reset, so it always restarts from `from`. Whether it blinks or plays once
        // depends on the given style.
        TweenAlpha tween = TweenAlpha.Begin(go, duration, to);
        tween.from = from;
        tween.to = to;
        tween.style = style;
        tween.ResetToBeginning();
        tween.PlayForward();
    }

    public static bool CheckRects(Rect a, Rect b)
    {
        // Edges that only touch do not count: (0,0,10,10) and (10,0,5,5) give false, because 10 <
        // 10 fails.
        return a.x < b.x + b.width && b.x < a.x + a.width && a.y < b.y + b.height && b.y < a.y + a.height;
    }

    public static bool CheckRects(Rect[] first, Rect[] second)
    {
        // This returns true for the first overlapping pair; if either array is empty, it returns
        // false.
        foreach (Rect a in first)
        {
            foreach (Rect b in second)
            {
                if (CheckRects(a, b))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// A Vector3 from a reply list [x, y, z]; missing parts are 0.
    /// </summary>
    public static Vector3 ToVector3(this IList list)
    {
        Vector3 v = Vector3.zero;
        for (int i = 0; i < 3 && i < list.Count; i++)
        {
            // Items after the third are ignored. Numeric strings are read with the invariant
            // culture.
            v[i] = Convert.ToSingle(list[i], CultureInfo.InvariantCulture);
        }
        return v;
    }

    /// <summary>
    /// Parses Vector3.ToString() text such as "(1.0, 2.0, 3.0)".
    /// </summary>
    public static Vector3 ToVector3(string text)
    {
        // The outer parentheses and spaces are trimmed before splitting on commas. Each part must
        // hold an invariant-culture number, and text with fewer than three parts throws.
        string[] parts = text.Trim('(', ')', ' ').Split(',');
        return new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture),
            float.Parse(parts[2], CultureInfo.InvariantCulture));
    }
    #endregion
}
