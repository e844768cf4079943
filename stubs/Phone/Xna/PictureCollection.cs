// Stand-in for Microsoft.Xna.Framework.Media.PictureCollection: the *.jpg/*.png files of the picture folder, by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Xna.Framework.Media
{
    public sealed class PictureCollection : IEnumerable<Picture>
    {
        #region Fields

        private List<Picture> m_Pictures;

        #endregion

        #region Constructor

        internal PictureCollection(string folder)
        {
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0];
            m_Pictures = files.Where(f => f.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".jpeg", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => f, StringComparer.Ordinal).Select(f => new Picture(f)).ToList();
        }

        #endregion

        #region Properties

        public int Count
        {
            get { return m_Pictures.Count; }
        }

        public Picture this[int index]
        {
            get { return m_Pictures[index]; }
        }

        #endregion

        #region Methods

        public IEnumerator<Picture> GetEnumerator()
        {
            return m_Pictures.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
