/*
 * Keeps reference-counted resource wrappers in two string-keyed tables, a main one and an effect
 * one, and hands them out by id or key. A miss creates an empty wrapper and queues it with the SD
 * or network resource connector. A hit raises the wrapper's priority and bumps its count. Out
 * lowers the count, and entries at zero become candidates for clearOne, which evicts the least
 * recently released one once the main table outgrows its limit. Static instances give one
 * container per resource kind.
 */
using System;
using com.garnorex.ellicia.media.sd;
using com.tordetra.media;
using com.tordetra.ui.graphics3d;
using java;
using java.util;

namespace com.garnorex.ellicia.media.reference
{
    public abstract class RefBaseContainer
    {
        /// <summary>
        /// One shared container per resource kind. The argument is the size above which clearOne
        /// may evict: texture, for example, starts evicting once its main table holds more than 150
        /// entries.
        /// </summary>
        public static RefTextureContainer texture = new RefTextureContainer(150);
        public static RefMbacContainer mbac = new RefMbacContainer(100);
        public static RefFigureContainer figure = new RefFigureContainer(25);
        public static RefD4DContainer d4d = new RefD4DContainer(15);
        public static RefATContainer at = new RefATContainer(20);
        public static RefMTContainer mt = new RefMTContainer(20);
        public static RefMediaSoundContainer bgm = new RefMediaSoundContainer(3);
        public static RefMediaSoundContainer se = new RefMediaSoundContainer(20);
        public static RefScriptContainer script = new RefScriptContainer(30);
        public static RefTextureContainer EffectTexture = new RefTextureContainer(50);
        public static RefATContainer EffectMtra = new RefATContainer(50);
        public static RefFigureContainer EffectFigure = new RefFigureContainer(50);

        int outValue;
        /// <summary>
        /// Main table keyed by the id's ToString text or by a plain string, so both overloads reach
        /// the same entry for the same text.
        /// </summary>
        Hashtable container;
        /// <summary>
        /// Filled only by getEffectRef; push, Out, clear and clearOne never touch it.
        /// </summary>
        Hashtable EffectContainer;
        /// <summary>
        /// Counts idle entries. It is incremented when push adds an entry or Out drops a count to
        /// zero. It is decremented when a get revives an entry or clear removes one. clearOne stops
        /// early when it is not positive.
        /// </summary>
        int zeroCount;

        protected abstract RefBase getNewRef(Integer id, sbyte priority);

        protected RefBaseContainer(int outValue)
        {
            this.outValue = outValue;
            this.container = new Hashtable();
            this.EffectContainer = new Hashtable();
            this.zeroCount = 0;
        }

        public int getUsingSize()
        {
            return container.size();
        }

        public int getMaxSize()
        {
            return this.outValue;
        }

        /// <summary>
        /// On a miss, the new wrapper is registered with the SD connector when Ellicia.isSupportSD
        /// is set, and otherwise with the network connector under the id text, then stored. Either
        /// way the count ends one higher, so a fresh entry starts at 1.
        /// </summary>
        protected RefBase getRef(Integer id, sbyte priority)
        {
            RefBase refb = (RefBase)container.get(id.ToString());
            if (refb == null)
            {
                refb = getNewRef(id, priority);
                if (Ellicia.isSupportSD)
                {
                    SDThread.sdResConnector.add(refb);
                }
                else
                {
                    NetworkThread.netResConnector.add(id.ToString(), refb);
                }
                container.put(id.ToString(), refb);
            }
            else
            {
                refb.setPriority(priority);
                // An entry at zero was counted as idle by push or Out, so reviving it takes it
                // back out of zeroCount.
                if (0 >= refb.reference)
                {
                    zeroCount--;
                }
            }
            refb.reference++;
            return refb;
        }

        /// <summary>
        /// Same flow as getRef, but against EffectContainer; reviving a zero-count entry here also
        /// decrements the shared zeroCount.
        /// </summary>
        protected RefBase getEffectRef(Integer id, sbyte priority)
        {
            RefBase refb = (RefBase)EffectContainer.get(id.ToString());
            if (refb == null)
            {
                refb = getNewRef(id, priority);
                if (Ellicia.isSupportSD)
                {
                    SDThread.sdResConnector.add(refb);
                }
                else
                {
                    NetworkThread.netResConnector.add(id.ToString(), refb);
                }
                EffectContainer.put(id.ToString(), refb);
            }
            else
            {
                refb.setPriority(priority);
                if (0 >= refb.reference)
                {
                    zeroCount--;
                }
            }
            refb.reference++;
            return refb;
        }

        /// <summary>
        /// String-keyed variant: the new wrapper gets a null id and always goes to the network
        /// connector, whatever isSupportSD says.
        /// </summary>
        protected RefBase getRef(String key, sbyte priority)
        {
            RefBase refb = (RefBase)container.get(key);
            if (refb == null)
            {
                refb = getNewRef(null, priority);
                NetworkThread.netResConnector.add(key, refb);
                container.put(key, refb);
            }
            else
            {
                refb.setPriority(priority);
                if (0 >= refb.reference)
                {
                    zeroCount--;
                }
            }
            refb.reference++;
            return refb;
        }

        /// <summary>
        /// Plain lookups like this one return the stored wrapper or null and change neither counts
        /// nor priority.
        /// </summary>
        public RefBase getRef(Integer id)
        {
            return getRef(id.ToString());
        }

        public RefBase getRef(String key)
        {
            return (RefBase)container.get(key);
        }

        public RefBase getEffectRef(String key)
        {
            return (RefBase)EffectContainer.get(key);
        }

        public RefBase getEffectRef(Integer id)
        {
            return getEffectRef(id.ToString());
        }

        /// <summary>
        /// Stores an entry without taking a reference, so it enters at count zero and is counted
        /// idle at once. A wrapper not yet created is queued for loading, and an existing key
        /// leaves the table unchanged.
        /// </summary>
        private void push(Integer id, RefBase refb)
        {
            RefBase wkRefb = (RefBase)container.get(id.ToString());
            if (wkRefb == null)
            {
                if (!refb.isCreated)
                {
                    if (Ellicia.isSupportSD)
                    {
                        SDThread.sdResConnector.add(refb);
                    }
                    else
                    {
                        NetworkThread.netResConnector.add(id.ToString(), refb);
                    }
                }
                zeroCount++;
                container.put(id.ToString(), refb);
            }
        }

        private void push(String key, RefBase refb)
        {
            RefBase wkRefb = (RefBase)container.get(key);
            if (wkRefb == null)
            {
                if (!refb.isCreated)
                {
                    NetworkThread.netResConnector.add(key, refb);
                }
                zeroCount++;
                container.put(key, refb);
            }
        }

        /// <summary>
        /// Preloads an id. A wrapper is made only when the id is absent, and since it is new it is
        /// always queued for loading.
        /// </summary>
        public void push(Integer id, sbyte priority)
        {
            RefBase wkRefb = (RefBase)container.get(id.ToString());
            if (wkRefb == null)
            {
                wkRefb = getNewRef(id, priority);
                push(id, wkRefb);
            }
        }

        public void push(String key, sbyte priority)
        {
            RefBase wkRefb = (RefBase)container.get(key);
            if (wkRefb == null)
            {
                wkRefb = getNewRef(null, priority);
                push(key, wkRefb);
            }
        }

        public void Out(Integer id)
        {
            Out(id.ToString());
        }

        /// <summary>
        /// Releases one reference in the main table. An unknown key or a count already at zero is
        /// ignored, so extra calls cannot drive the count negative or count the entry idle twice.
        /// </summary>
        public void Out(String key)
        {
            RefBase refb = (RefBase)container.get(key);
            if (refb == null) return;
            if (0 < refb.reference)
            {
                refb.reference--;

                // Reaching zero resets the priority and stamps lastUseTime, which clearOne uses to
                // pick the oldest idle entry.
                if (refb.reference <= 0)
                {
                    refb.priority = RefBase.PRIORITY_MIN;
                    zeroCount++;
                    refb.lastUseTime = SystemTool.currentTimeMillis();
                }
            }
        }

        /// <summary>
        /// Removes and disposes the entry only when its count is zero. The key must be present in
        /// the main table.
        /// </summary>
        private void clear(String key)
        {
            RefBase refb = (RefBase)container.get(key);
            if (0 >= refb.reference)
            {
                container.remove(key);
                zeroCount--;
                refb.dispose();
            }
        }

        /// <summary>
        /// Calls clear on every key, so referenced entries stay and only idle ones are disposed.
        /// </summary>
        public void clearAll()
        {
            Tools.trace("RefBaseContainer:clearAll()");
            Tools.trace("--------------");
            Enumeration enu = container.keys();
            while (enu.hasMoreElements())
            {

                String key = (String)enu.nextElement();
                clear(key);

                Tools.trace("it's cleared.key="+key);

            }
            Tools.trace("--------------");

        }


        /// <summary>
        /// Evicts at most one idle entry, and only when the table holds more than outValue entries
        /// and zeroCount is positive.
        /// </summary>
        public bool clearOne()
        {
            if (outValue >= container.size()) return false;
            if (0 >= zeroCount) return false;

            String outKey = null;
            RefBase outRefb = null;

            System.Collections.Hashtable hashtable = container.getCsHashTable();

            foreach (Object key in hashtable.Keys)
            {
                String wkKey = (String)key;
                RefBase refb = (RefBase)container.get(wkKey);
                if (0 >= refb.reference)
                {
                    if (outKey == null)
                    {
                        outKey = wkKey;
                        outRefb = refb;
                        continue;
                    }

                    // Keeps the entry with the smallest lastUseTime, and on a tie the first one
                    // seen stays. Example: idle A at 500 and idle B at 300 gives B, which clear
                    // then removes.
                    if (outRefb.lastUseTime > refb.lastUseTime)
                    {
                        outKey = wkKey;
                        outRefb = refb;
                    }
                }

            }

            if (outKey == null) return false;

            clear(outKey);
            return true;
        }


        #region ClearTexture
        /// <summary>
        /// Disposes each entry of the shared texture container whose texture is set, regardless of
        /// its count, and traces how many were disposed.
        /// </summary>
        public void ClearAllTexture()
        {
            int count = 0;
            Enumeration enu = texture.container.keys();
            while (enu.hasMoreElements())
            {
                String key = (String)enu.nextElement();
                if (texture.getRef(key) != null && texture.get(key).texture != null)
                {
                    texture.get(key).dispose();
                    count++;
                }
            }
            Tools.trace("textures released. count=" + count);

            container.clear();
        }

        /// <summary>
        /// Same pass over the main table of the shared EffectTexture container.
        /// </summary>
        public void ClearAllEffectTexture()
        {
            int count = 0;
            Enumeration enu = EffectTexture.container.keys();
            while (enu.hasMoreElements())
            {
                String key = (String)enu.nextElement();
                if (EffectTexture.getRef(key) != null && EffectTexture.get(key).texture != null)
                {
                    EffectTexture.get(key).dispose();
                    count++;
                }
            }
            Tools.trace("effect textures released. count=" + count);

            EffectContainer.clear();
        }
        #endregion

        #region
        /// <summary>
        /// Without effect, a created wrapper in the shared texture container has its texture
        /// recreated, while one not yet created goes to clear, which removes it only at count zero.
        /// With effect, every entry in EffectTexture's effect table that has a texture is
        /// recreated, without checking isCreated.
        /// </summary>
        public void RecreateTexture( bool effect = false )
        {
            if( !effect )
            {
                Enumeration enu = texture.container.keys();
                while( enu.hasMoreElements() )
                {
                    String key = ( String )enu.nextElement();
                    if( texture.getRef( key ) != null && texture.get( key ).texture != null )
                    {
                        if( texture.get( key ).isCreated )
                        {
                            texture.get( key ).texture.Recreate();
                        }
                        else
                        {
                            texture.clear( key );
                        }
                    }
                }
            }
            else
            {
                Enumeration enu = EffectTexture.EffectContainer.keys();
                while( enu.hasMoreElements() )
                {
                    String key = ( String )enu.nextElement();
                    if( EffectTexture.getEffectRef( key ) != null && EffectTexture.getEffect( key ).texture != null )
                    {
                        EffectTexture.getEffect( key ).texture.Recreate();

                    }
                }
            }
        }
        #endregion
    }
}
