// Stands in for Mono.Android's Android.Content.Res: Resources (ids by name from the app's generated Resource class,
// which its assembly names with [assembly: ResourceDesigner]), the assets below the program's Assets folder, and
// ColorStateList.
using System;
using System.Linq;
using System.Reflection;
using Android.Runtime;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public static Resources System { get; } = new Resources();

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        // "drawable", "id", "layout"… are the nested classes Drawable, Id, Layout… of the app's Resource class.
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            var field = Fields().FirstOrDefault(f => f.Name == name && string.Equals(f.DeclaringType.Name, defType, StringComparison.OrdinalIgnoreCase));
            return field == null ? 0 : (int)field.GetValue(null);
        }

        public string GetResourceEntryName(int resid)
        {
            var field = Fields().FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == resid);
            if (field == null)
                throw new NotFoundException("Resource ID #0x" + resid.ToString("x"));
            return field.Name;
        }

        static FieldInfo[] fields;

        static FieldInfo[] Fields()
        {
            if (fields != null)
                return fields;
            var found = from assembly in AppDomain.CurrentDomain.GetAssemblies()
                        from attribute in assembly.GetCustomAttributes<ResourceDesignerAttribute>()
                        where attribute.IsApplication
                        let type = assembly.GetType(attribute.FullName)
                        where type != null
                        from nested in type.GetNestedTypes()
                        from field in nested.GetFields(BindingFlags.Public | BindingFlags.Static)
                        where field.FieldType == typeof(int)
                        select field;
            var all = found.ToArray();
            if (all.Length > 0)
                fields = all;
            return all;
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }

    public class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();

        public AssetFileDescriptor OpenFd(string fileName)
        {
            var path = global::System.IO.Path.Combine(AppContext.BaseDirectory, "Assets", fileName);
            return new AssetFileDescriptor(new Java.IO.FileDescriptor(path), 0, new global::System.IO.FileInfo(path).Length);
        }
    }

    public class AssetFileDescriptor : Java.Lang.Object
    {
        internal AssetFileDescriptor(Java.IO.FileDescriptor fd, long startOffset, long length)
        {
            FileDescriptor = fd;
            StartOffset = startOffset;
            Length = length;
        }

        public Java.IO.FileDescriptor FileDescriptor { get; }
        public long StartOffset { get; }
        public long Length { get; }

        public void Close() { }
    }

    public class ColorStateList : Java.Lang.Object
    {
        public static ColorStateList ValueOf(Android.Graphics.Color color)
        {
            return new ColorStateList();
        }
    }
}
