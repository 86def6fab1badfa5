/*
 * Reads symbol images from symbol.resources in the resources folder, either to fill a gallery with
 * one checkable button per entry or to fetch one image by name.
 */
using System.Drawing;
using System.Collections;
using System.Resources;
using DevComponents.DotNetBar;

namespace BrameRo.Utilities {
    public static class UIUtility {
        public static void PopulateSymbolGallery(GalleryContainer gallery) {
            ResourceReader reader = new ResourceReader(IOUtility.GetResourcesFolderRoot() + "symbol.resources");
            IDictionaryEnumerator iEnumerator = reader.GetEnumerator();
            while (iEnumerator.MoveNext()) {
                ButtonItem btn = new ButtonItem();
                // Each entry's key becomes the button name and its value is cast to Image, which
                // throws if an entry is not an image; nothing here catches that exception.
                btn.Name = (string)iEnumerator.Key;
                btn.Image = (Image)iEnumerator.Value;
                btn.AutoCheckOnClick = true;
                btn.OptionGroup = "Symbol";
                gallery.SubItems.Add(btn);
            }
        }

        public static Image GetSymbol(string resourceName) {
            Image ret = null;
            try {
                ResourceReader reader = new ResourceReader(IOUtility.GetResourcesFolderRoot() + "symbol.resources");
                IDictionaryEnumerator iEnumerator = reader.GetEnumerator();
                while (iEnumerator.MoveNext()) {
                    // Keeps the "Default" entry as a fallback. A name match overwrites it and
                    // stops the scan, so the result is the named image, else Default, else null.
                    // An exception returns whatever was found so far.
                    if (iEnumerator.Key.ToString() == "Default") {
                        ret = (Image)iEnumerator.Value;
                    }
                    if (iEnumerator.Key.ToString() == resourceName) {
                        ret = (Image)iEnumerator.Value;
                        break;
                    }
                }
            }
            catch { }
            return ret;
        }

    }
}
