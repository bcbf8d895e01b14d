// Part of the replacement of the maker's PixelEngine library, written from the game's callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine
{
    /// <summary>A named image: its own texture (XOffset/YOffset are its place in that texture, 0 here).</summary>
    public class PixImage
    {
        public Texture2D Texture;
        public int Width;
        public int Height;
        public int XOffset;
        public int YOffset;
        public string Name;
        /// <summary>Row-major texels of the image (Width*Height); null unless loaded readable.</summary>
        public Color[] Pixels;

        public PixImage(Texture2D texture, string name)
        {
            Texture = texture;
            Name = name;
            Width = texture.Width;
            Height = texture.Height;
        }

        /// <summary>The texels, read from the texture on first use when the image was not loaded readable.</summary>
        public Color[] GetPixels()
        {
            if (Pixels == null)
            {
                Color[] all = new Color[Texture.Width * Texture.Height];
                Texture.GetData(all);
                if (XOffset == 0 && YOffset == 0 && Width == Texture.Width && Height == Texture.Height)
                {
                    Pixels = all;
                }
                else
                {
                    Pixels = new Color[Width * Height];
                    for (int y = 0; y < Height; y++)
                        Array.Copy(all, (y + YOffset) * Texture.Width + XOffset, Pixels, y * Width, Width);
                }
            }
            return Pixels;
        }

        /// <summary>The texel at texture coordinates (x, y) inside this image's region, or transparent outside it.</summary>
        public Color GetPixel(int textureX, int textureY)
        {
            int x = textureX - XOffset, y = textureY - YOffset;
            if (x < 0 || y < 0 || x >= Width || y >= Height) return Color.Transparent;
            return GetPixels()[y * Width + x];
        }

        public override string ToString()
        {
            return "PixImage " + Name + " " + Width + "x" + Height;
        }
    }

    /// <summary>Image manifest, Textures/&lt;Set&gt;/ImageManifest.xml (see CONTRACT.md).</summary>
    [XmlRoot("ImageManifest")]
    public class ImageManifest
    {
        [XmlElement("Image")]
        public List<ImageManifestEntry> Images = new List<ImageManifestEntry>();

        /// <summary>The folder the manifest was read from (set by DeserializeXml); null otherwise.</summary>
        [XmlIgnore]
        public string SourceFolder;
    }

    public class ImageManifestEntry
    {
        [XmlAttribute]
        public string Name;
        [XmlAttribute]
        public string File;
        [XmlAttribute]
        public int FrameWidth;
        [XmlAttribute]
        public int FrameHeight;
    }

    public partial class PixGame
    {
        private readonly Dictionary<string, PixImage> images = new Dictionary<string, PixImage>();
        private PixImage singleWhitePixel;

        /// <summary>Whether images loaded from now on keep their texels in memory (for masks and particles).</summary>
        public bool RequireReadableImages { get; set; }

        /// <summary>The folder that image manifests (and their PNGs) are read from. Backslashes allowed.</summary>
        public string DefaultImagePath { get; set; }

        /// <summary>Reads an XML file (content path, backslashes allowed) with XmlSerializer.</summary>
        public object DeserializeXml(string path, Type type)
        {
            string file = PixUtil.ContentPath(path);
            if (!System.IO.File.Exists(file))
                throw new FileNotFoundException("PixelEngine: XML file not found: " + path + " (" + file + ")", file);
            XmlSerializer serializer = new XmlSerializer(type);
            using (FileStream stream = System.IO.File.OpenRead(file))
            {
                object result = serializer.Deserialize(stream);
                ImageManifest manifest = result as ImageManifest;
                if (manifest != null) manifest.SourceFolder = Path.GetDirectoryName(path.Replace('\\', '/'));
                return result;
            }
        }

        /// <summary>
        /// Loads every image of the manifest from DefaultImagePath (or the manifest's own folder when no
        /// DefaultImagePath is set), readable when RequireReadableImages is set. A later image of the same
        /// name replaces an earlier one.
        /// </summary>
        public void LoadImageManifest(ImageManifest manifest)
        {
            if (manifest == null) throw new ArgumentNullException("manifest", "PixelEngine: LoadImageManifest got no manifest");
            string folder = DefaultImagePath ?? manifest.SourceFolder ?? "";
            foreach (ImageManifestEntry entry in manifest.Images)
                images[entry.Name] = LoadImageFile(entry.Name, Path.Combine(folder.Replace('\\', '/'), entry.File.Replace('\\', '/')), RequireReadableImages);
        }

        /// <summary>Loads one PNG (content path) as a PixImage without registering it.</summary>
        public PixImage LoadImageFile(string name, string path, bool readable)
        {
            if (GraphicsDevice == null) throw new InvalidOperationException("PixelEngine: images can only be loaded after the graphics device exists (LoadContent)");
            string file = PixUtil.ContentPath(path);
            if (!System.IO.File.Exists(file))
                throw new FileNotFoundException("PixelEngine: image file for '" + name + "' not found: " + path + " (" + file + ")", file);
            Texture2D texture;
            using (FileStream stream = System.IO.File.OpenRead(file))
                texture = Texture2D.FromStream(GraphicsDevice, stream);
            PixImage image = new PixImage(texture, name);
            if (readable) image.GetPixels();
            return image;
        }

        /// <summary>The image loaded under name, or null when there is none (for the engine's optional images).</summary>
        public PixImage FindImage(string name)
        {
            PixImage image;
            return name != null && images.TryGetValue(name, out image) ? image : null;
        }

        public PixImage GetImage(string name)
        {
            PixImage image = FindImage(name);
            if (image != null) return image;
            throw new KeyNotFoundException("PixelEngine: no image named '" + name + "' has been loaded (is it in an ImageManifest.xml?)");
        }

        /// <summary>A 1x1 white image; stretched by a larger source rectangle it draws a filled rectangle.</summary>
        public PixImage SingleWhitePixelImage
        {
            get
            {
                if (singleWhitePixel == null)
                {
                    Texture2D texture = new Texture2D(GraphicsDevice, 1, 1);
                    texture.SetData(new[] { Color.White });
                    singleWhitePixel = new PixImage(texture, "SingleWhitePixel");
                    singleWhitePixel.Pixels = new[] { Color.White };
                }
                return singleWhitePixel;
            }
        }
    }
}
