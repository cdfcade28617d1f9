// Stand-in of DevExpress.Utils: appearances, options and columns of the grid and tree list, and the .resx image collection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }

    /// <summary>Colours and font of an element.</summary>
    public class AppearanceObject
    {
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Font Font { get; set; }
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class FindOptions
    {
        public bool AllowFindPanel { get; set; }
        public bool AlwaysVisible { get; set; }
        public int FindDelay { get; set; }
        public bool ShowCloseButton { get; set; }
        public bool ShowFindButton { get; set; }
    }

    /// <summary>A grid or tree list column: shown when Visible, ordered by VisibleIndex.</summary>
    public abstract class ColumnBase : Component
    {
        private string caption = "", fieldName = "";
        private bool visible = true;
        private int visibleIndex = -1;
        internal IEnumerable<ColumnBase> Siblings = new ColumnBase[0];
        internal Action Changed = () => { };

        public string Name { get; set; }
        public int Width { get; set; } = 75;
        public string Caption { get => caption; set { caption = value; Changed(); } }
        public string FieldName { get => fieldName; set { fieldName = value; Changed(); } }
        /// <summary>Showing a column with a negative VisibleIndex puts it after the other columns.</summary>
        public bool Visible
        {
            get => visible;
            set
            {
                if (value && !visible && visibleIndex < 0 && Siblings.Any()) visibleIndex = Siblings.Max(c => c.VisibleIndex) + 1;
                visible = value;
                Changed();
            }
        }
        public int VisibleIndex { get => visibleIndex; set { visibleIndex = value; Changed(); } }
    }

    public class ColumnCollection<T> : IEnumerable<T> where T : ColumnBase
    {
        private readonly List<T> list = new List<T>();
        private readonly Action changed;
        internal ColumnCollection(Action changed) { this.changed = changed; }

        public int Count => list.Count;
        /// <summary>The column with this FieldName, or null.</summary>
        public T this[string fieldName] => list.FirstOrDefault(c => c.FieldName == fieldName);
        public void AddRange(T[] columns)
        {
            foreach (var c in columns) { c.Siblings = list; c.Changed = changed; list.Add(c); }
            changed();
        }
        /// <summary>The visible columns in VisibleIndex order (ties in collection order).</summary>
        internal IEnumerable<T> Shown() => list.Where(c => c.Visible).OrderBy(c => c.VisibleIndex);
        public IEnumerator<T> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ImageCollection : Component, ISupportInitialize
    {
        public ImageCollection(IContainer container) { container?.Add(this); }

        public List<Image> Images { get; private set; } = new List<Image>();
        public ImageCollectionStreamer ImageStream { set => Images = value?.Images ?? new List<Image>(); }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    [TypeConverter(typeof(ImageCollectionStreamerConverter))]
    public class ImageCollectionStreamer
    {
        public List<Image> Images { get; } = new List<Image>();
    }

    /// <summary>Reads an image strip as stored in a designer .resx: a PNG of square images as high as the strip.</summary>
    public class ImageCollectionStreamerConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            => sourceType == typeof(byte[]) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is byte[] png)) return base.ConvertFrom(context, culture, value);
            var result = new ImageCollectionStreamer();
            using (var ms = new MemoryStream(png))
            using (var strip = new Bitmap(ms))
                for (int size = strip.Height, x = 0; size > 0 && x + size <= strip.Width; x += size)
                {
                    var image = new Bitmap(size, size, PixelFormat.Format32bppArgb);
                    using (var g = Graphics.FromImage(image))
                        g.DrawImage(strip, new Rectangle(0, 0, size, size), new Rectangle(x, 0, size, size), GraphicsUnit.Pixel);
                    result.Images.Add(image);
                }
            return result;
        }
    }

    /// <summary>Reads and writes a record's public property by name; helpers of the grid and tree list.</summary>
    internal static class RecordAccess
    {
        private static PropertyDescriptor Find(object record, string name)
            => record == null || string.IsNullOrEmpty(name) ? null : TypeDescriptor.GetProperties(record)[name];

        public static object Get(object record, string name) => Find(record, name)?.GetValue(record);

        public static Type MemberType(object record, string name) => Find(record, name)?.PropertyType;

        public static void Set(object record, string name, object value)
        {
            var p = Find(record, name);
            if (p != null && !p.IsReadOnly) p.SetValue(record, value);
        }

        public static object[] Records(object dataSource) => (dataSource as IEnumerable)?.Cast<object>().ToArray() ?? new object[0];

        /// <summary>Whether both lists hold the same objects in the same order.</summary>
        public static bool Same(object[] a, object[] b)
            => a != null && a.Length == b.Length && !a.Where((x, i) => !ReferenceEquals(x, b[i])).Any();

        /// <summary>Draws the line of a struck-out text, which Mono's TreeView and DataGridView leave out.</summary>
        public static void StrikeOut(Graphics g, Color color, Rectangle r)
        {
            using (var pen = new Pen(color)) g.DrawLine(pen, r.Left + 2, r.Top + r.Height / 2, r.Right - 2, r.Top + r.Height / 2);
        }
    }
}
