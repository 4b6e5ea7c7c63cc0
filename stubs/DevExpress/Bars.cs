// Stand-in for DevExpress.XtraBars: bar items (a caption and an ItemClick event), the bar manager
// that lists them, and PopupMenu, shown as a Windows Forms context menu whose entries raise their
// items' ItemClick. Reads no environment variables.
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors.Repository;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }

    public enum BarItemLinkAlignment { Default, Left, Right }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        /// <summary>The item that was clicked.</summary>
        public BarItem Item { get; }
    }

    /// <summary>The image options of a bar item (kept, not drawn).</summary>
    public class BarItemImageOptions
    {
        public SvgImage SvgImage { get; set; }

        public SvgImageColorizationMode SvgImageColorizationMode { get; set; }

        public Size SvgImageSize { get; set; }
    }

    /// <summary>A list that the designer fills with AddRange.</summary>
    public class BarCollection<T> : Collection<T>
    {
        public void AddRange(T[] items)
        {
            foreach (T item in items)
            {
                Add(item);
            }
        }
    }

    public class BarItem : Component
    {
        public BarItem()
        {
            ImageOptions = new BarItemImageOptions();
        }

        public string Caption { get; set; } = string.Empty;

        public int Id { get; set; }

        public string Name { get; set; }

        public BarItemImageOptions ImageOptions { get; }

        public BarItemPaintStyle PaintStyle { get; set; }

        public BarItemLinkAlignment Alignment { get; set; }

        public event ItemClickEventHandler ItemClick;

        /// <summary>Raises ItemClick, as a click on the item in a menu or bar does.</summary>
        public void PerformClick()
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this));
        }
    }

    public class BarButtonItem : BarItem
    {
    }

    public class BarStaticItem : BarItem
    {
    }

    /// <summary>A bar item that hosts an editor described by a repository item.</summary>
    public class BarEditItem : BarItem
    {
        public RepositoryItem Edit { get; set; }
    }

    /// <summary>The skin menu of a title bar; there are no skins here, so it is a plain item.</summary>
    public class SkinBarSubItem : BarItem
    {
    }

    /// <summary>One entry of a popup menu: the bar item it shows.</summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }
    }

    /// <summary>Keeps the bar items and repository items of a form.</summary>
    public class BarManager : Component, ISupportInitialize, IDXMenuManager
    {
        public BarManager()
        {
        }

        public BarManager(IContainer container) : this()
        {
            container?.Add(this);
        }

        /// <summary>The form (or control) whose bars this manager serves.</summary>
        public Control Form { get; set; }

        public BarCollection<BarItem> Items { get; } = new BarCollection<BarItem>();

        public BarCollection<RepositoryItem> RepositoryItems { get; } = new BarCollection<RepositoryItem>();

        public int MaxItemId { get; set; }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    /// <summary>
    /// A menu of bar items. ShowPopup opens a context menu at a screen point with one entry per
    /// link, captioned with the item's Caption at that moment; clicking an entry raises the item's
    /// ItemClick.
    /// </summary>
    public class PopupMenu : Component, ISupportInitialize, IDXDropDownControl
    {
        public PopupMenu()
        {
        }

        public PopupMenu(IContainer container) : this()
        {
            container?.Add(this);
        }

        public BarManager Manager { get; set; }

        public string Name { get; set; }

        public BarCollection<LinkPersistInfo> LinksPersistInfo { get; } = new BarCollection<LinkPersistInfo>();

        /// <summary>The context menu opened by the last ShowPopup (null before the first).</summary>
        public ContextMenuStrip MenuStrip { get; private set; }

        public void ShowPopup(Point screenPoint)
        {
            var strip = new ContextMenuStrip();
            foreach (LinkPersistInfo link in LinksPersistInfo)
            {
                BarItem item = link?.Item;
                if (item == null)
                {
                    continue;
                }
                var entry = new ToolStripMenuItem(item.Caption);
                entry.Click += (sender, e) => item.PerformClick();
                strip.Items.Add(entry);
            }
            ContextMenuStrip previous = MenuStrip;
            MenuStrip = strip;
            previous?.Dispose();
            strip.Show(screenPoint);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                MenuStrip?.Dispose();
                MenuStrip = null;
            }
            base.Dispose(disposing);
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
