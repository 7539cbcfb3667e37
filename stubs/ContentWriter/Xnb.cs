// Part of the stand-in for the ACTKool editor: a small writer of compiled XNA content files (XNB, version 5,
// uncompressed) as MonoGame's ContentManager reads them (shared/notes/formats.md).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Xna.Framework;

namespace ContentWriter
{
    /// <summary>
    /// Collects the type readers an XNB file uses and writes its body; Save writes the header and the body.
    /// </summary>
    public class Xnb
    {
        private const string ContentNamespace = "Microsoft.Xna.Framework.Content.";

        private readonly List<string> readerNames = new List<string>();
        private readonly Dictionary<string, int> readerIndices = new Dictionary<string, int>();
        private readonly MemoryStream body = new MemoryStream();
        private readonly BinaryWriter writer;

        /// <summary>
        /// Creates an empty file body.
        /// </summary>
        public Xnb()
        {
            this.writer = new BinaryWriter(this.body, new UTF8Encoding(false));
        }

        #region Reader names

        /// <summary>
        /// Returns the 1-based index of a reader, adding it to the header on first use.
        /// </summary>
        public int ReaderIndex(string readerName)
        {
            int index;
            if (!this.readerIndices.TryGetValue(readerName, out index))
            {
                this.readerNames.Add(readerName);
                index = this.readerNames.Count;
                this.readerIndices.Add(readerName, index);
            }
            return index;
        }

        /// <summary>
        /// Returns the header name of one of our own readers: its full name and the assembly name.
        /// </summary>
        public static string CustomReaderName(Type readerType)
        {
            return readerType.FullName + ", " + readerType.Assembly.GetName().Name;
        }

        /// <summary>
        /// Returns a type's name with its assembly, as generic reader names need it (mscorlib for the core types).
        /// </summary>
        public static string QualifiedName(Type type)
        {
            string assembly = type.Assembly == typeof(string).Assembly ? "mscorlib" : type.Assembly.GetName().Name;
            return FullName(type) + ", " + assembly;
        }

        /// <summary>
        /// Returns a type's full name whose generic arguments carry their assemblies.
        /// </summary>
        private static string FullName(Type type)
        {
            if (type.IsArray)
            {
                return FullName(type.GetElementType()) + "[]";
            }
            if (type.IsGenericType)
            {
                StringBuilder name = new StringBuilder(type.GetGenericTypeDefinition().FullName);
                name.Append('[');
                Type[] arguments = type.GetGenericArguments();
                for (int i = 0; i < arguments.Length; i++)
                {
                    if (i > 0)
                    {
                        name.Append(',');
                    }
                    name.Append('[').Append(QualifiedName(arguments[i])).Append(']');
                }
                name.Append(']');
                return name.ToString();
            }
            return type.FullName;
        }

        /// <summary>
        /// Returns the name of MonoGame's reader for a framework type (primitives, XNA structs, enums and
        /// collections) and adds to the header the readers that reader needs for its value-type elements.
        /// </summary>
        public string FrameworkReaderName(Type type)
        {
            if (type == typeof(string)) return ContentNamespace + "StringReader";
            if (type == typeof(int)) return ContentNamespace + "Int32Reader";
            if (type == typeof(uint)) return ContentNamespace + "UInt32Reader";
            if (type == typeof(short)) return ContentNamespace + "Int16Reader";
            if (type == typeof(ushort)) return ContentNamespace + "UInt16Reader";
            if (type == typeof(byte)) return ContentNamespace + "ByteReader";
            if (type == typeof(sbyte)) return ContentNamespace + "SByteReader";
            if (type == typeof(bool)) return ContentNamespace + "BooleanReader";
            if (type == typeof(float)) return ContentNamespace + "SingleReader";
            if (type == typeof(char)) return ContentNamespace + "CharReader";
            if (type == typeof(Point)) return ContentNamespace + "PointReader";
            if (type == typeof(Vector2)) return ContentNamespace + "Vector2Reader";
            if (type == typeof(Rectangle)) return ContentNamespace + "RectangleReader";
            if (type == typeof(Color)) return ContentNamespace + "ColorReader";
            if (type.IsEnum)
            {
                this.ReaderIndex(this.FrameworkReaderName(System.Enum.GetUnderlyingType(type)));
                return ContentNamespace + "EnumReader`1[[" + QualifiedName(type) + "]]";
            }
            if (type.IsArray)
            {
                this.AddElementReader(type.GetElementType());
                return ContentNamespace + "ArrayReader`1[[" + QualifiedName(type.GetElementType()) + "]]";
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                this.AddElementReader(element);
                return ContentNamespace + "ListReader`1[[" + QualifiedName(element) + "]]";
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                Type[] arguments = type.GetGenericArguments();
                this.AddElementReader(arguments[0]);
                this.AddElementReader(arguments[1]);
                return ContentNamespace + "DictionaryReader`2[[" + QualifiedName(arguments[0]) + "],[" + QualifiedName(arguments[1]) + "]]";
            }
            throw new ArgumentException("No framework reader for " + type.FullName);
        }

        /// <summary>
        /// Value-type elements are read by the element reader found in the same header: add it.
        /// </summary>
        private void AddElementReader(Type element)
        {
            if (element.IsValueType)
            {
                this.ReaderIndex(this.FrameworkReaderName(element));
            }
        }

        #endregion

        #region Raw values

        /// <summary>Writes a 7-bit encoded integer.</summary>
        public void Write7BitInt(int value)
        {
            this.writer.Write7BitEncodedInt(value);
        }

        /// <summary>Writes a Boolean.</summary>
        public void Bool(bool value) { this.writer.Write(value); }

        /// <summary>Writes an Int32.</summary>
        public void Int(int value) { this.writer.Write(value); }

        /// <summary>Writes a UInt32.</summary>
        public void UInt(uint value) { this.writer.Write(value); }

        /// <summary>Writes a UInt16.</summary>
        public void UShort(ushort value) { this.writer.Write(value); }

        /// <summary>Writes a Byte.</summary>
        public void Byte(byte value) { this.writer.Write(value); }

        /// <summary>Writes a Single.</summary>
        public void Float(float value) { this.writer.Write(value); }

        /// <summary>Writes a char as UTF-8 (ContentReader.ReadChar).</summary>
        public void Char(char value) { this.writer.Write(value); }

        /// <summary>Writes a string: 7-bit length and UTF-8 bytes (null is written as empty).</summary>
        public void Str(string value) { this.writer.Write(value ?? string.Empty); }

        /// <summary>Writes raw bytes.</summary>
        public void Bytes(byte[] value) { this.writer.Write(value); }

        /// <summary>Writes a Vector2 raw (ContentReader.ReadVector2).</summary>
        public void Vec2(float x, float y)
        {
            this.writer.Write(x);
            this.writer.Write(y);
        }

        /// <summary>Writes a Color raw (ContentReader.ReadColor): R, G, B, A.</summary>
        public void Rgba(Color color)
        {
            this.writer.Write(color.R);
            this.writer.Write(color.G);
            this.writer.Write(color.B);
            this.writer.Write(color.A);
        }

        /// <summary>Writes an enum value raw in its underlying size (inside collections).</summary>
        public void EnumRaw(System.Enum value)
        {
            Type underlying = System.Enum.GetUnderlyingType(value.GetType());
            this.ReaderIndex(this.FrameworkReaderName(underlying));
            if (underlying == typeof(byte)) this.writer.Write(Convert.ToByte(value));
            else if (underlying == typeof(sbyte)) this.writer.Write(Convert.ToSByte(value));
            else if (underlying == typeof(short)) this.writer.Write(Convert.ToInt16(value));
            else if (underlying == typeof(ushort)) this.writer.Write(Convert.ToUInt16(value));
            else if (underlying == typeof(int)) this.writer.Write(Convert.ToInt32(value));
            else if (underlying == typeof(uint)) this.writer.Write(Convert.ToUInt32(value));
            else throw new ArgumentException("Unsupported enum size: " + value.GetType().FullName);
        }

        #endregion

        #region Objects (reader index, then data)

        /// <summary>Writes a null object (reader index 0).</summary>
        public void Null() { this.Write7BitInt(0); }

        /// <summary>Writes the reader index of one of our own readers; the caller writes the data.</summary>
        public void Object(Type readerType)
        {
            this.Write7BitInt(this.ReaderIndex(CustomReaderName(readerType)));
        }

        /// <summary>Writes the reader index of MonoGame's reader for a type; the caller writes the data.</summary>
        public void FrameworkObject(Type type)
        {
            this.Write7BitInt(this.ReaderIndex(this.FrameworkReaderName(type)));
        }

        /// <summary>Writes an enum as an object (ReadObject&lt;TEnum&gt;).</summary>
        public void EnumObject(System.Enum value)
        {
            this.FrameworkObject(value.GetType());
            this.EnumRaw(value);
        }

        /// <summary>Writes a string as an object (a dictionary key or a list element).</summary>
        public void StringObject(string value)
        {
            this.FrameworkObject(typeof(string));
            this.Str(value);
        }

        /// <summary>Writes a Point as an object (ReadObject&lt;Point&gt;).</summary>
        public void PointObject(int x, int y)
        {
            this.FrameworkObject(typeof(Point));
            this.PointRaw(x, y);
        }

        /// <summary>Writes a Point raw (inside collections).</summary>
        public void PointRaw(int x, int y)
        {
            this.writer.Write(x);
            this.writer.Write(y);
        }

        /// <summary>Writes a Vector2 as an object (ReadObject&lt;Vector2&gt;).</summary>
        public void Vector2Object(float x, float y)
        {
            this.FrameworkObject(typeof(Vector2));
            this.Vec2(x, y);
        }

        /// <summary>Writes a Rectangle as an object (ReadObject&lt;Rectangle&gt;).</summary>
        public void RectangleObject(int x, int y, int width, int height)
        {
            this.FrameworkObject(typeof(Rectangle));
            this.writer.Write(x);
            this.writer.Write(y);
            this.writer.Write(width);
            this.writer.Write(height);
        }

        /// <summary>Starts a Dictionary object: reader index and Int32 count; the caller writes the pairs.</summary>
        public void DictionaryStart(Type dictionaryType, int count)
        {
            this.FrameworkObject(dictionaryType);
            this.writer.Write(count);
        }

        /// <summary>Starts a List object: reader index and Int32 count; the caller writes the elements.</summary>
        public void ListStart(Type listType, int count)
        {
            this.FrameworkObject(listType);
            this.writer.Write(count);
        }

        /// <summary>Starts an array object: reader index and UInt32 count; the caller writes the elements.</summary>
        public void ArrayStart(Type arrayType, int count)
        {
            this.FrameworkObject(arrayType);
            this.writer.Write((uint)count);
        }

        #endregion

        #region Files

        /// <summary>
        /// Writes the file: header (XNB, DesktopGL, version 5, no flags, size, readers, no shared resources), then
        /// the body. The root object must be the first thing written to the body.
        /// </summary>
        public void Save(string path)
        {
            this.writer.Flush();
            MemoryStream header = new MemoryStream();
            BinaryWriter headerWriter = new BinaryWriter(header, new UTF8Encoding(false));
            headerWriter.Write((byte)'X');
            headerWriter.Write((byte)'N');
            headerWriter.Write((byte)'B');
            // The platform byte is always 'd' (DesktopGL) here, whatever the target; XNA's
            // pipeline writes the target's own letter, such as 'w' for Windows.
            headerWriter.Write((byte)'d');
            headerWriter.Write((byte)5);
            // XNA's writer sets 0x80 here for compressed files and 0x01 for HiDef; this stub
            // always writes uncompressed Reach files.
            headerWriter.Write((byte)0);
            headerWriter.Write(0);
            headerWriter.Write7BitEncodedInt(this.readerNames.Count);
            foreach (string name in this.readerNames)
            {
                headerWriter.Write(name);
                headerWriter.Write(0);
            }
            // No shared resources are ever written; XNA's writer counts them here and appends them
            // after the root object.
            headerWriter.Write7BitEncodedInt(0);
            headerWriter.Flush();
            byte[] headerBytes = header.ToArray();
            byte[] bodyBytes = this.body.ToArray();
            int size = headerBytes.Length + bodyBytes.Length;
            BitConverter.GetBytes(size).CopyTo(headerBytes, 6);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            using (FileStream file = File.Create(path))
            {
                file.Write(headerBytes, 0, headerBytes.Length);
                file.Write(bodyBytes, 0, bodyBytes.Length);
            }
        }

        /// <summary>
        /// Writes a Texture2D file (SurfaceFormat.Color, one mip level) from RGBA pixels.
        /// </summary>
        public static void SaveTexture(string path, int width, int height, byte[] rgba)
        {
            Xnb xnb = new Xnb();
            xnb.Write7BitInt(xnb.ReaderIndex(ContentNamespace + "Texture2DReader"));
            xnb.Int(0);
            xnb.UInt((uint)width);
            xnb.UInt((uint)height);
            xnb.UInt(1);
            xnb.UInt((uint)rgba.Length);
            xnb.Bytes(rgba);
            xnb.Save(path);
        }

        #endregion
    }
}
