/*
 * Holds one image's pixel bytes in a chosen component format, optionally expanding palette
 * indices, and keeps them in a square buffer. Each constructor sets the fields and then calls
 * createImage, which sizes mImage from the format's component count and the longer side, copies or
 * stretches the source pixels in, and then makes width and height equal. Only the constructor
 * without source data gives a mutable image, which set can then overwrite in rectangles.
 */
using System;
using OpenTK.Graphics.ES11;

namespace com.garnorex.ellicia.m3g
{
	public  class 
	Image2D : D4DObject 
	{
		public enum Field
		{
			ALPHA=0x60,             
			LUMINANCE=0x61,    
			LUMINANCE_ALPHA=0x62,
			RGB=0x63,  
			RGBA=0x64,
		};
		public byte[] mImage;
		public byte[] mPalette;
		private int mComponent;
		public    Field       mFormat;		
		private int mWidth;
		private int mHeight;
		private bool mMutable;
		public int   mTexID;
	
		// ----
		public Image2D (Field format, int width, int height)
		{
			mFormat=format;
			mWidth=width;
			mHeight=height;
			mPalette=null;
			mComponent=0;			
			mMutable=true;
			mTexID=0;
			createImage();
		}

		public Image2D (Field format, int width, int height, byte[] image)
		{
			mFormat=format;
			mWidth=width;
			mHeight=height;
			mPalette=null;
			mComponent=0;			
			mMutable=false;
			mTexID=0;
			createImage(image);
		}

		public Image2D (Field format, int width, int height, byte[] image, int paletteNum, byte[] palette)
		{
			mFormat=format;
			mWidth=width;
			mHeight=height;
			mPalette=null;
			mComponent=0;			
			mMutable=false;
			mTexID=0;
			createImage(image, paletteNum, palette);
		}
		
		public int GetTexID()
		{
			return mTexID;
		}
		public void createImage(byte[] image=null, int paletteNum=0, byte[] palette=null)
		{
			int byte_num=0;
			// Bytes per pixel: 1 for ALPHA or LUMINANCE, 2 for LUMINANCE_ALPHA, 3 for RGB and 4
			// for RGBA; any other format leaves it 0 and the buffer empty.
			switch(mFormat)
			{
			case Field.ALPHA: 			mComponent=1; break;
			case Field.LUMINANCE: 		mComponent=1; break;
			case Field.LUMINANCE_ALPHA: mComponent=2; break;
			case Field.RGB:				mComponent=3; break;
			case Field.RGBA:			mComponent=4; break;
			}

			int resize=0;
			if(mWidth==mHeight)
				byte_num=mComponent*mWidth*mHeight;
			else
			{
				// A non-square image is allocated as a square of its longer side; for example,
				// 64x32 RGB gives resize 64 and 3*64*64 = 12288 bytes.
				resize=mWidth>mHeight? mWidth:mHeight;
				byte_num=mComponent*resize*resize;
			}
			mImage = new byte[byte_num];


			
			// Without source data the buffer stays zero-filled.
			if(image != null)
			{
				if(palette == null)
				{
					if(mWidth==mHeight) // 正方形なら、そのままコピー
					{
						image.CopyTo(mImage,0);
					}
					else// 非正方形なら、引き伸ばしてセットする
					{
						int ratio=1;
						int dst=0;
						int src=0;
						
						// Wider than tall: each source row is written into ratio consecutive
						// output rows, so for a 4x2 source ratio is 2 and row 0 fills rows 0 and
						// 1; the jump after each row skips the copy just written.
						if(mWidth>mHeight)
						{
							ratio=mWidth/mHeight;
							
							for(int y=0; y<mHeight; y++)
							{
								for(int x=0; x<mWidth; x++)
								{
									src = (x + y*mWidth)*mComponent;
									for(int i=0; i<ratio; i++)
									{
										int tile_pos = (dst + i*mWidth)*mComponent;
										for(int j=0; j<mComponent; j++)
										{
											mImage[tile_pos+j] = image[src+j];
										}
									}
									dst++;
								}
								dst +=  (ratio-1)*mWidth;
							}
						}
						else
						{
							// Taller than wide: each source pixel is repeated ratio times along
							// its row, so a 2x4 source becomes 4x4 with every pixel doubled
							// sideways.
							ratio=mHeight/mWidth;
							
							for(int y=0; y<mHeight; y++)
							{
								for(int x=0; x<mWidth; x++)
								{
									src = (x + y*mWidth)*mComponent;
									for(int i=0; i<ratio; i++)
									{
										for(int j=0; j<mComponent; j++)
										{
											mImage[dst*mComponent+j] = image[src+j];
										}
										dst++;
									}
								}
							}
						}// else
						
					}
				}
				else
				{
					try
					{
						// If the copy throws, for instance when palette is longer than paletteNum,
						// mPalette is reset to null and the method returns with mImage still
						// zero-filled and the size not made square.
						mPalette=new byte[paletteNum] ;
						palette.CopyTo(mPalette,0);
					}
					catch
					{
						mPalette=null;
						Tools.trace("failure");
						return ;
					}
					
					int tile_index=0;
					
					if(mWidth==mHeight)
					{
						for(int y=0; y<mHeight; y++)
						{
							for(int x=0; x<mWidth; x++)
							{
								for(int i=0; i<mComponent; i++)
								{
									int tile_pos=(x + y*mWidth)*mComponent+ i;
									// Each source byte is a palette index whose entry starts at
									// index*mComponent, so with RGB index 5 reads palette bytes 15
									// to 17.
									mImage[tile_pos] = mPalette[image[x + y*mWidth]*mComponent+i];
								}
							}
						}
					}
					else
					{
						
						int ratio=1;
						int dst=0;
						
						// Same stretching as the raw path, but each pixel's bytes come from its
						// palette entry.
						if(mWidth>mHeight)
						{
							ratio=mWidth/mHeight;
							for(int y=0; y<mHeight; y++)
							{
								for(int x=0; x<mWidth; x++)
								{
									tile_index=(image[x + y*mWidth]*mComponent);
									for(int i=0; i<ratio; i++)
									{
										int tile_pos=(dst + i*mWidth)*mComponent;
										for(int j=0; j<mComponent; j++)
										{
											mImage[tile_pos+j] = mPalette[tile_index + j];
										}
									}
									dst++;
								}
								dst +=  (ratio-1)*mWidth;
							}
						}
						else
						{
							ratio=mHeight/mWidth;
							for(int y=0; y<mHeight; y++)
							{
								for(int x=0; x<mWidth; x++)
								{
									tile_index=(image[x + y*mWidth]*mComponent);
									for(int i=0; i<ratio; i++)
									{
										for(int j=0; j<mComponent; j++)
										{
											mImage[dst*mComponent+j] = mPalette[tile_index + j];
										}
										dst++;
									}
								}
							}
						}// else
					}
				}
			}

			
			// From here GetWidth and GetHeight both report the longer side, matching the square
			// buffer.
			if(mWidth!=mHeight) // 非正方形なら正方形にする
				mWidth=mHeight=resize;
		}

		
		public Field GetFormat()
		{
			return mFormat;
		}
		
		public int GetHeight()
		{
			return mHeight;
		}
		
		public int GetWidth()
		{
			return mWidth;
		}
		
		public bool isMutalbe()
		{
			return mMutable;
		}
		
		public void set(int x,int y,int width,int height,byte[] image)
		{
			// Images built from source data are not mutable and ignore this call.
			if(!mMutable)
			{
				return ;
			}
			if (x+width > mWidth || y+height>mHeight) // 范囲外
			{
				return ;
			}
			
			for(int i=y; i<y+height; i++)
			{
				for(int j=x; j<x+width; j++)
				{
					for(int k=0; k<mComponent; k++)
					{
						// The source is read at the same byte offset as the destination, so image
						// must be laid out as a full mWidth-wide buffer, not only the rectangle.
						int pos=(j + i*mWidth)*mComponent+k;
						mImage[pos] = image[pos];
					}
				}
			}
		}
		
		public override int animate(int time)
		{
			return base.animate(time);
		}
	};
}
