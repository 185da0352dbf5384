/*
 * Holds the player's friend list. Friend.read decodes one entry from a DataInputStream in a fixed
 * field order. FriendList.merge replaces the whole array, and isInvite allows an invite only while
 * the list has fewer than MAX_FRIEND entries and the name is not already on it.
 */
using System;
using java.io;
using com.garnorex.ellicia.job;
using com.garnorex.ellicia.master;

namespace com.garnorex.ellicia.friend
{
    public class Friend
    {
        public String id;
        public String name;
        public int level;
        public int jobId;
        public int jobLevel;
        public bool isLogin;

        /// <summary>
        /// Fields are read in stream order: two UTF strings, a short, an int, a short and a byte.
        /// The byte counts as logged in only when it equals 1.
        /// </summary>
        public void read(DataInputStream dis)
        {
            id = dis.readUTF();
            name = dis.readUTF();
            level = dis.readShort();
            jobId = dis.readInt();
            jobLevel = dis.readShort();
            isLogin = 1 == dis.readByte();
        }

        public MasterJob getMstJob()
        {
            // jobId is one-based: jobId 1 reads MASTER_JOBS[0].
            return MasterData.MASTER_JOBS[jobId - 1];
        }
    }

    public class FriendList
    {
        public static int MAX_FRIEND = 64;

        /// <summary>
        /// Stays null until merge is called. isFriend and isInvite read its Length, so merge must
        /// come first.
        /// </summary>
        public Friend[] friends;

        public FriendList()
        {
            friends = null;
        }

        public void merge(Friend[] friends)
        {
            // The list is replaced, not combined; the caller's array is kept as given.
            this.friends = friends;
        }

        public bool isFriend(String name)
        {
            for (int i = 0; i < friends.Length; i++)
            {
                // The exact-match string comparison makes names that differ only in case count as
                // different people.
                if (friends[i].name.Equals(name))
                {
                    return true;
                }
            }
            return false;
        }

        public bool isInvite(String name)
        {
            if (MAX_FRIEND <= friends.Length)
            {
                return false;
            }

            if (isFriend(name))
            {
                return false;
            }
            return true;
        }
    }
}
