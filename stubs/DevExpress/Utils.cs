// Stand-in of the DevExpress.Utils part of the DevExpress suite: appearances, DefaultBoolean and
// the image collection that designer .resx files fill from a PNG strip.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }

    /// <summary>Colours and font of an element; Changed fires on every setter.</summary>
    public class AppearanceObject
    {
        private Color backColor, foreColor;
        private Font font;

        public AppearanceObject() { Options = new AppearanceOptions(this); }

        public AppearanceOptions Options { get; }
        public Color BackColor { get => backColor; set { backColor = value; OnChanged(); } }
        public Color ForeColor { get => foreColor; set { foreColor = value; OnChanged(); } }
        /// <summary>Null means the control's own font.</summary>
        public Font Font { get => font; set { font = value; OnChanged(); } }

        internal event EventHandler Changed;
        internal void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }

    public class AppearanceOptions
    {
        private readonly AppearanceObject owner;
        private bool useBackColor, useForeColor, useFont, useTextOptions;
        internal AppearanceOptions(AppearanceObject owner) { this.owner = owner; }

        public bool UseBackColor { get => useBackColor; set { useBackColor = value; owner.OnChanged(); } }
        public bool UseForeColor { get => useForeColor; set { useForeColor = value; owner.OnChanged(); } }
        public bool UseFont { get => useFont; set { useFont = value; owner.OnChanged(); } }
        public bool UseTextOptions { get => useTextOptions; set { useTextOptions = value; owner.OnChanged(); } }
    }

    /// <summary>A list of same-sized images, e.g. node icons of a TreeList.</summary>
    public class ImageCollection : Component, ISupportInitialize
    {
        private ImageCollectionStreamer stream;

        public ImageCollection() { }
        public ImageCollection(IContainer container) : this() { container?.Add(this); }

        public List<Image> Images { get; } = new List<Image>();
        public Size ImageSize { get; set; } = new Size(16, 16);

        /// <summary>Setting it replaces Images with the streamer's images.</summary>
        public ImageCollectionStreamer ImageStream
        {
            get => stream;
            set
            {
                stream = value;
                Images.Clear();
                if (value == null) return;
                Images.AddRange(value.Images);
                if (value.Images.Count > 0) ImageSize = value.Images[0].Size;
            }
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>
    /// Image strip as stored in a designer .resx: a PNG whose height is the size of each square
    /// image, converted from byte[] by its TypeConverter.
    /// </summary>
    [TypeConverter(typeof(ImageCollectionStreamerConverter))]
    public class ImageCollectionStreamer
    {
        public ImageCollectionStreamer(IEnumerable<Image> images) { Images.AddRange(images); }

        public List<Image> Images { get; } = new List<Image>();

        /// <summary>Splits a PNG strip into square images of the strip's height.</summary>
        public static ImageCollectionStreamer FromPng(byte[] png)
        {
            var images = new List<Image>();
            using (var ms = new MemoryStream(png))
            using (var strip = new Bitmap(ms))
            {
                int size = strip.Height;
                for (int x = 0; size > 0 && x + size <= strip.Width; x += size)
                {
                    var image = new Bitmap(size, size, PixelFormat.Format32bppArgb);
                    using (var g = Graphics.FromImage(image))
                        g.DrawImage(strip, new Rectangle(0, 0, size, size), new Rectangle(x, 0, size, size), GraphicsUnit.Pixel);
                    images.Add(image);
                }
            }
            return new ImageCollectionStreamer(images);
        }
    }

    public class ImageCollectionStreamerConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            => sourceType == typeof(byte[]) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            => value is byte[] bytes ? ImageCollectionStreamer.FromPng(bytes) : base.ConvertFrom(context, culture, value);
    }

    /// <summary>Reads and writes a record's public property (or field) by name; cached per type.</summary>
    internal static class RecordAccess
    {
        private static readonly ConcurrentDictionary<(Type, string), MemberInfo> members =
            new ConcurrentDictionary<(Type, string), MemberInfo>();

        private static MemberInfo Find(Type type, string name)
        {
            if (type == null || string.IsNullOrEmpty(name)) return null;
            return members.GetOrAdd((type, name), key =>
            {
                for (var t = key.Item1; t != null; t = t.BaseType)
                {
                    const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
                    var p = t.GetProperty(key.Item2, flags);
                    if (p != null && p.GetIndexParameters().Length == 0) return p;
                    var f = t.GetField(key.Item2, flags);
                    if (f != null) return f;
                }
                return null;
            });
        }

        public static object Get(object record, string name)
        {
            switch (Find(record?.GetType(), name))
            {
                case PropertyInfo p: return p.CanRead ? p.GetValue(record, null) : null;
                case FieldInfo f: return f.GetValue(record);
                default: return null;
            }
        }

        public static Type MemberType(object record, string name)
        {
            var m = Find(record?.GetType(), name);
            return (m as PropertyInfo)?.PropertyType ?? (m as FieldInfo)?.FieldType;
        }

        public static void Set(object record, string name, object value)
        {
            switch (Find(record?.GetType(), name))
            {
                case PropertyInfo p when p.CanWrite: p.SetValue(record, value, null); break;
                case FieldInfo f when !f.IsInitOnly: f.SetValue(record, value); break;
            }
        }
    }

    internal sealed class ReferenceComparer : IEqualityComparer<object>
    {
        public static readonly ReferenceComparer Instance = new ReferenceComparer();
        public new bool Equals(object x, object y) => ReferenceEquals(x, y);
        public int GetHashCode(object obj) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
    }
}
