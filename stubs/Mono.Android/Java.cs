// Stands in for Mono.Android's Java side: Java.Lang.Object (base of every listener and adapter), Java.Lang.Class,
// Java.IO, Java.Interop, Java.Security, the Javax.Crypto cipher (AES through .NET) and Android.Runtime.
using System;
using System.Security.Cryptography;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public static class Extensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            return (TResult)(object)instance;
        }
    }

    // The JNI calls of the renderers find nothing to set here: there is no Java VM.
    public static class JNIEnv
    {
        public static IntPtr FindClass(Type type) { return IntPtr.Zero; }
        public static IntPtr GetFieldID(IntPtr jclass, string name, string sig) { return IntPtr.Zero; }
        public static void SetField(IntPtr jobject, IntPtr jfieldID, int val) { }
        public static void DeleteGlobalRef(IntPtr jobject) { }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    // Names the app's generated Resource class, so that Resources can find ids by name and names by id.
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName) { FullName = fullName; }
        public string FullName { get; }
        public bool IsApplication { get; set; }
    }
}

namespace Java.Lang
{
    public class Object : Android.Runtime.IJavaObject
    {
        public IntPtr Handle { get; } = IntPtr.Zero;

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing) { }
    }

    public sealed class Class : Object
    {
        Class(string name) { Name = name; }

        public string Name { get; }

        // Xamarin's lower-case-namespace naming of the Java class generated for a .NET type.
        public static Class FromType(Type type)
        {
            return new Class(type.Namespace.ToLowerInvariant() + "." + type.Name);
        }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { Path = path; }
        public string Path { get; }
    }

    public class FileDescriptor : Java.Lang.Object
    {
        public FileDescriptor(string path) { Path = path; }
        internal string Path { get; }
    }
}

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportAttribute : Attribute { }
}

namespace Java.Security
{
    public interface IKey : Android.Runtime.IJavaObject
    {
        string Algorithm { get; }
        byte[] GetEncoded();
    }
}

namespace Javax.Crypto
{
    public enum CipherMode
    {
        EncryptMode = 1,
        DecryptMode = 2,
    }

    // AES in ECB mode with PKCS5 padding (PKCS7 for AES's 16-byte blocks), through .NET.
    public class Cipher : Java.Lang.Object
    {
        ICryptoTransform transform;

        public static Cipher GetInstance(string transformation)
        {
            if (transformation.ToUpperInvariant() != "AES/ECB/PKCS5PADDING")
                throw new CryptographicException("No such transformation: " + transformation);
            return new Cipher();
        }

        public void Init(CipherMode opmode, Java.Security.IKey key)
        {
            var aes = Aes.Create();
            aes.Key = key.GetEncoded();
            aes.Mode = System.Security.Cryptography.CipherMode.ECB;
            aes.Padding = PaddingMode.PKCS7;
            transform = opmode == CipherMode.EncryptMode ? aes.CreateEncryptor() : aes.CreateDecryptor();
        }

        public byte[] DoFinal(byte[] input)
        {
            if (transform == null)
                throw new InvalidOperationException("Cipher not initialized");
            return transform.TransformFinalBlock(input, 0, input.Length);
        }
    }
}

namespace Javax.Crypto.Spec
{
    public class SecretKeySpec : Java.Lang.Object, Java.Security.IKey
    {
        readonly byte[] key;

        public SecretKeySpec(byte[] key, string algorithm)
        {
            this.key = (byte[])key.Clone();
            Algorithm = algorithm;
        }

        public string Algorithm { get; }
        public byte[] GetEncoded() { return (byte[])key.Clone(); }
    }
}
