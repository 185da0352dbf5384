/*
 * Gives one shared object for reading and writing files in a folder on external storage. create
 * must first obtain the folder, after checking that the device is present, accessible, writable
 * and readable; the read, write and delete methods then work on it. open keeps at most one file
 * entity open in a field, closing the previous one first. By default it reads the whole file and
 * decompresses it into an in-memory stream. save writes new encrypted files and leaves existing
 * ones as they are, so OverwriteSave deletes first.
 */
using System;
using com.garnorex.ellicia.data;
using com.tordetra.device;
using com.tordetra.fs;
using com.tordetra.io;
using com.tordetra.ui.graphics3d;
using java;
using InputStream = java.io.InputStream;

namespace com.garnorex.ellicia.media.sd
{
    public class SDResourceManager : ResourceManager
    {
        /// <summary>
        /// Single instance built when the type is initialized; the constructor is private, so
        /// getInstance is the only way in.
        /// </summary>
        private static SDResourceManager sdResrouceManager = new SDResourceManager();
        /// <summary>
        /// Null until create succeeds. isExists checks for it, while the other file methods use it
        /// directly.
        /// </summary>
        private Folder folder = null;
        /// <summary>
        /// Entity left open by the last open call. close releases it, and both open and
        /// loadObject3D call close first.
        /// </summary>
        private FileEntity entity = null;

        public bool isUpdate = false;
        /// <summary>
        /// Starts true, and save sets it false when the folder lacks room for the data; nothing in
        /// this class sets it back.
        /// </summary>
        public bool isMemory = true;


        public static SDResourceManager getInstance()
        {
            return sdResrouceManager;
        }

        private SDResourceManager()
        {
            folder = null;
            entity = null;

            isUpdate = false;
            isMemory = true;
        }

        /// <summary>
        /// Returns true at once when the folder is already held, so repeated calls are cheap. The
        /// ret flag marks a failed device lookup, whether it returned null or threw, and later a
        /// failed getFolder.
        /// </summary>
        public bool create()
        {
            if (folder != null)
            {
                return true;
            }

            bool ret = false;
            StorageDevice device = null;
            try
            {
                device = StorageDevice.getInstance("/ext0");
                if (device == null)
                {
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                ex.printStackTrace();
                ret = true;
            }
            if (ret)
            {
                return false;
            }

            // All three checks must pass. Any failure returns false and leaves folder null, so
            // create can be called again.
            if (!device.isAccessible())
            {
                return false;
            }
            if (!device.isWritable())
            {
                return false;
            }
            if (!device.isReadable())
            {
                return false;
            }

            // If getFolder throws, folder is reset to null and false is returned.
            AccessToken access_token = StarStorageService.getAccessToken(6, 1);
            try
            {
                folder = device.getFolder(access_token);

            }
            catch (Exception e)
            {
                ret = true;
                e.printStackTrace();
                folder = null;
            }
            if (ret)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// If the first close throws, entity is still set, so the finally block tries once more and
        /// then clears the field whatever happens.
        /// </summary>
        public void close()
        {

            if (entity != null)
            {
                try
                {
                    entity.close();
                    entity = null;
                }
                catch (Exception ec)
                {
                    ec.printStackTrace();
                }
                finally
                {
                    if (entity != null)
                    {
                        try
                        {
                            entity.close();

                        }
                        catch (Exception e)
                        {
                            e.printStackTrace();
                        }
                        entity = null;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the file named by the id text plus Extension.SD_DESIGN_FILE into a new IDResource.
        /// A missing, unreadable or empty file yields null.
        /// </summary>
        public IDResource loadResource(Integer id)
        {
            IDResource resource = new IDResource(0L, id);

            openAsResource(id.ToString() + Extension.SD_DESIGN_FILE, resource);
            if (resource.data == null || resource.data.Length == 0)
            {
                return null;
            }
            return resource;
        }

        /// <summary>
        /// Parses a 3D object from the unzipped file at path, returning null on a missing file or
        /// any exception. The finally block closes the stream if it is still open and requests a
        /// collection.
        /// </summary>
        public Object3D loadObject3D(string path)
        {
            close();

            Object3D obj = null;
            InputStream inp = null;
            try
            {
                inp = open(path);
                if (inp == null)
                {
                    return null;
                }
                obj = Object3D.createInstance(inp);
                inp.close();
                inp = null;

            }
            catch (Exception e)
            {
                e.printStackTrace();
                obj = null;
            }
            finally
            {
                if (inp != null)
                {
                    try
                    {
                        inp.close();
                        inp = null;
                    }
                    catch (Exception e)
                    {
                        e.printStackTrace();
                    }
                }

                Tools_common.SystemGCCollect();

            }
            return obj;
        }

        /// <summary>
        /// Any exception, whether from lookup, opening or decompression, returns null rather than
        /// throwing.
        /// </summary>
        public InputStream open(string path, bool unzip = true)
        {
            close();

            InputStream _inp = null;
            try
            {
                com.tordetra.fs.File f = folder.getFile(path);

                // The entity is kept in the field rather than closed here. With unzip false, the
                // returned stream still reads through it until the next open or close.
                entity = f.open(2);
                InputStream inp2 = entity.openInputStream();

                // Unzipping reads the whole file into memory and hands back a stream over the
                // decompressed bytes.
                if (unzip)
                {
                    byte[] zipArray = inp2.readBytes();
                    byte[] zipOutArray = Tools_common.ReadZipArray(zipArray);
                    _inp = new InputStream(zipOutArray);
                }
                else
                {
                    _inp = inp2;
                }

            }
            catch (Exception e)
            {
                _inp = null;
            }
            return _inp;
        }

        /// <summary>
        /// When open fails, res is left unchanged. When reading fails, res.data is set to null,
        /// which loadResource treats as a miss.
        /// </summary>
        public void openAsResource(string path, Resource res)
        {
	        java.io.InputStream _inp = null;
	
	        _inp = open( path );
	
	        if( _inp == null )
	        {
	            return;
	        }
	
	        try
	        {
	            // The buffer is sized from available() and then filled in a single read.
	            res.setDataSize( _inp.available() );
	            _inp.read( ref res.data );
	            _inp.close();
	            _inp = null;
	
	        }
	        catch( Exception e )
	        {
	            e.printStackTrace();
	            res.data = null;
	        }
	        finally
	        {
	            if( _inp != null )
	            {
	                try
	                {
	                    _inp.close();
	                }
	                catch( Exception e )
	                {
	                    e.printStackTrace();
	                }
	                _inp = null;
	            }
	        }
	    }

        /// <summary>
        /// Existence is judged by whether getFile throws; with no folder the answer is false.
        /// </summary>
        public bool isExists(string fileName)
        {
            if (folder == null)
            {
                return false;
            }

            bool ret = true;
            try
            {
                folder.getFile(fileName);
            }
            catch (Exception e)
            {
                ret = false;
            }

            if (ret)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Errors are swallowed, so deleting a missing file is silent.
        /// </summary>
        public void delete(String fileName)
        {
            com.tordetra.fs.File file = null;
            try
            {
                folder.getFile(fileName).delete();
                if (file != null)
                {
                    file.delete();
                }

            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Deleting first is needed because save returns true without writing when the file already
        /// exists.
        /// </summary>
        public bool OverwriteSave(string fileName, sbyte[] data)
        {
            if (isExists(fileName))
            {
                delete(fileName);
            }
            return save(fileName, data);

        }

        public bool save(String fileName, sbyte[] data)
        {
            Tools.trace("SDRM.save(" + fileName + ") starts");
            Tools.trace("length of byteArray = " + data.Length.ToString());
            // An existing file counts as success and is not rewritten.
            if (isExists(fileName))
            {
                Tools.trace("the file [" + fileName + "] already exists");
                Tools.trace("no need to the file to avoid overwrite");
                return true;
            }

            try
            {
                int freeSize;
                freeSize = folder.getFreeSize();
                int LenKB;
                // freeSize is compared with the length in whole kilobytes plus one. For example,
                // 5000 bytes gives 4, so freeSize must be at least 5. If this check throws, the
                // write goes ahead anyway.
                LenKB = (data.Length / 1024);

                if (freeSize < LenKB + 1)
                {
                    Tools.trace("size is small then LenKB+1");
                    Tools.trace("it returns from the method");
                    isMemory = false;
                    return false;
                }
            }
            catch (Exception e)
            {
                Tools.trace("exception in culclating KB");
                e.printStackTrace();
            }
            // Rejects data whose first bytes, up to 30 of them, are all zero. With ten zero bytes,
            // max is 10 and reaching i = 9 returns false. Any nonzero byte among them breaks out
            // of the loop and lets the write proceed.
            int max = data.Length < 30 ? data.Length : 30;

            Tools.trace("max=" + max.ToString());
            for (int i = 0; i < max; i++)
            {
                Tools.trace("i=" + i.ToString() + " data[i]=" + data[i].ToString());

                if (data[i] != 0)
                {
                    Tools.trace("resouce is not 0");
                    break;
                }

                if (i == max - 1)
                {
                    Tools.trace("resouce is crash");
                    return false;
                }
            }

            // The new file is created with encryption turned on.
            EncryptionAttribute fattr = new EncryptionAttribute();
            fattr.setEncryption(true);


            FileEntity fe = null;
            java.io.OutputStream os = null;
            try
            {
                Tools.trace("before createFile");
                com.tordetra.fs.File work_file = folder.createFile(fileName, new FileAttribute[] { fattr });

                Tools.trace("file.open with write_only mode");
                fe = work_file.open(1);
                os = fe.openOutputStream();

                Tools.trace("before os.write");
                os.write(data);

                Tools.trace("after os.write");
                os.flush();
                os.close();

                os = null;
                Tools_common.SystemGCCollect();

                fe.close();
                fe = null;

            }
            catch (Exception e)
            {
                Tools.trace("exception in writting");
                e.printStackTrace();
                return false;
            }
            finally
            {
                if (os != null)
                {
                    try
                    {
                        os.close();
                    }
                    catch (Exception e)
                    {
                        e.printStackTrace();
                    }
                    os = null;
                    Tools_common.SystemGCCollect();
                }
                if (fe != null)
                {
                    try
                    {
                        fe.close();
                    }
                    catch (Exception e)
                    {
                        e.printStackTrace();
                    }
                    fe = null;
                }
                Tools_common.SystemGCCollect();
            }

            // Reached only when the write completed without an exception.
            Tools.trace("save() ends");

            return true;

        }


        /// <summary>
        /// Returns null when listing the folder throws.
        /// </summary>
        public com.tordetra.fs.File[] getFolderFiles()
        {
            com.tordetra.fs.File[] ret_files = null;
            try
            {
                ret_files = folder.getFiles();
            }
            catch (Exception ee)
            {
                ee.printStackTrace();
                ret_files = null;
            }
            return ret_files;
        }

        /// <summary>
        /// Deletes every file whose path contains Extension.SD_FIELD_FILE anywhere. A failed delete
        /// is logged and the loop moves on, and a null listing means no work.
        /// </summary>
        public void deleteSDFieldData()
        {
            com.tordetra.fs.File[] files = getInstance().getFolderFiles();
            if (files == null)
            {
                return;
            }

            for (int i = 0; i < files.Length; ++i)
            {

                if (ExMethod.indexOf(files[i].getPath(), Extension.SD_FIELD_FILE) >= 0)
                {
                    try
                    {
                        files[i].delete();
                    }
                    catch (Exception e)
                    {
                        e.printStackTrace();
                    }
                }
            }
        }

        /// <summary>
        /// Same pass for paths containing Extension.SD_DESIGN_FILE, the suffix loadResource reads.
        /// </summary>
        public void deleteSDDesignData()
        {
            com.tordetra.fs.File[] files = getInstance().getFolderFiles();
            if (files == null)
            {
                return;
            }

            for (int i = 0; i < files.Length; ++i)
            {
                if (ExMethod.indexOf(files[i].getPath(), Extension.SD_DESIGN_FILE) >= 0)
                {
                    try
                    {
                        files[i].delete();
                    }
                    catch (Exception e)
                    {
                        e.printStackTrace();
                    }
                }
            }
        }
    }
}
