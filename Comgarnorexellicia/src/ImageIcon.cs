/*
 * UI image elements. ImageIcon loads its picture through a static IconImageList, so icons naming
 * the same file share one Image. Each Draw call creates a new sprite in UI coordinates, tinted by
 * the colour and alpha fields. IconImageList is a doubly linked list behind a sentinel head that
 * keeps a use count per file: Load adds a node or counts another use, and Dispose removes one use
 * and unlinks the node at zero. An icon gives up its use from its finalizer.
 */
using System;
using com.tordetra.ui;
using com.garnorex.ellicia.media;
namespace com.garnorex.ellicia
{
namespace ui
{

    /// <summary>
    /// 画像パーツクラス
    /// </summary>
    /// <remarks>
    /// 作成日 2010年８月3日(火)
    /// </remarks>
    public class ImageIcon
    {
        public int m_Xpos;
        public int m_Ypos;
        public int m_Alpha;
        public int m_ColorR;
        public int m_ColorG;
        public int m_ColorB;
        protected int m_Width;
        protected int m_Height;
        private Image m_image;
        /// <summary>
        /// Sentinel head: its empty name and null image are never matched, because both searches
        /// start at m_next.
        /// </summary>
        private static IconImageList m_head = new IconImageList("", null);
        #region コンストラクタ・デストラクタ

        public ImageIcon()
		{
			m_Xpos = 0;
			m_Ypos = 0;
			m_Width = 0;
			m_Height = 0;
			m_Alpha = 255;
			m_ColorR = 255;
			m_ColorG = 255;
			m_ColorB = 255;
		}
        ~ImageIcon()
        {
            if (m_head != null)
                m_head.Dispose(m_image);
            m_image = null;
        }
        #endregion

        public void Load(System.String _str)
        {
            // Only the first Load takes effect; later calls keep the first image and its size.
            if (m_image == null)
            {
                m_image = m_head.Load(_str);
                m_Width = m_image.getWidth();
                m_Height = m_image.getHeight();
            }
        }

        public void Draw()
        {
            // Load must have run first, since the texture index comes from m_image.
            Sprite m_t = SpriteManager.createSprite();
            m_t.setCoordinateSystem(GLView1.coordinateSystemUi);
            m_t.setTexture(TextureManager.mTextureData[m_image.mTextureNum]);
            m_t.setColor(m_ColorR, m_ColorG, m_ColorB, m_Alpha);
            m_t.setDraw(m_Xpos, m_Ypos);
        }

        public void Draw(int width, int height) 
        {
            Sprite m_t = SpriteManager.createSprite();
            m_t.setCoordinateSystem(GLView1.coordinateSystemUi);
            m_t.setTexture(TextureManager.mTextureData[m_image.mTextureNum]);
            // Samples the whole texture and stretches it to width by height.
            m_t.setGetBitmapArea( 0,0 ,TextureManager.mTextureData[m_image.mTextureNum].mWidth	,TextureManager.mTextureData[m_image.mTextureNum].mHeight );
            m_t.setBitmapDrawSize( width, height );
            m_t.setColor(m_ColorR, m_ColorG, m_ColorB, m_Alpha);
            m_t.setDraw(m_Xpos, m_Ypos);
        }

        public int M_Width
        {
            get
            {
                return m_Width;
            }
        }

        public int M_Height
        {
            get
            {
                return m_Height;
            }
        }

    }
    public class IconImageList
    {
        private IconImageList m_next;
        private IconImageList m_back;
        private String m_str;
        /// <summary>
        /// Number of loads sharing this node; it starts at 1 for the load that created it.
        /// </summary>
        private int m_useCount;
        private Image m_image;

        #region コンストラクタ・デストラクタ
        public IconImageList(String m_str, Image m_image)
        {
            this.m_str = m_str;
            this.m_image = m_image;
            m_next = null;
            m_back = null;
            m_useCount = 1;
        }
        ~IconImageList()
        {
            // The node's image is disposed only here, when the node is finalized, not when Dispose
            // unlinks it.
            if (m_image != null)
            {
                m_image.dispose();
                m_image = null;
            }
            m_next = null;
        }
        #endregion

        public Image Load(String _str)
        {
            // Names are compared with String ==, which compares by value, so equal paths share one
            // node.
            IconImageList node = Search(_str);
            if (node == null)
            {
                Image image = ImageManager.createImage(_str);
                node = new IconImageList(_str, image);
                // New nodes go right after the head, so the most recently added file is found
                // first.
                Add(node);
                return image;
            }
            else
            {
                node.m_useCount ++;
                return node.m_image;
            }
        }

        public void Dispose(Image _image)
        {
            // Matches by Image reference; an image not in the list is ignored.
            IconImageList node = Search(_image);
            if (node == null)
                return;
            node.m_useCount --;
            // Example: two icons load one file, giving a count of 2. The first Dispose leaves 1,
            // and the second unlinks the node.
            if (node.m_useCount <= 0)
            {
                IconImageList nodeBack = node.m_back;
                IconImageList nodeNext = node.m_next;
                if (nodeBack != null)
                    nodeBack.m_next = nodeNext;
                if (nodeNext != null)
                    nodeNext.m_back = nodeBack;
            }
        }

        #region 内部処理メソッド
        private void Add(IconImageList node)
        {
            IconImageList next = m_next;
            node.m_next = next;
            node.m_back = this;
            if (next != null)
                next.m_back = node;
            m_next = node;
        }

        private IconImageList Search(String _str)
        {
            IconImageList p = m_next;
            while (p != null)
            {
                if (p.m_str == _str)
                    return p;
                p = p.m_next;
            }
            return null;
        }

        private IconImageList Search(Image _image)
        {
            IconImageList p = m_next;
            while (p != null)
            {
                if (p.m_image == _image)
                    return p;
                p = p.m_next;
            }
            return null;
        }

        #endregion
    }

}
}
