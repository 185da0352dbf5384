/*
 * A list of blocked players, each with an id and a name. merge stores the caller's array itself in
 * place of the current one, and every lookup reads that array, so merge must run before any
 * lookup. isFriend and isFriendId look for an exact, case-sensitive match. isInvite allows a name
 * only while fewer than MAX_BLACK_PLAYER (16) entries are held and the name is not already
 * present.
 */
using System;

namespace com.garnorex.ellicia.blacklist
{
    public class BlackList
    {
        public static int MAX_BLACK_PLAYER = 16;
        public BlackPlayer[] blackPlayers;

        public BlackList()
        {
            this.blackPlayers = null;
        }

        public void merge(BlackPlayer[] blackPlayers)
        {
            this.blackPlayers = blackPlayers;
        }

        public bool isFriend(string name)
        {
            for (int i = 0; i < blackPlayers.Length; ++i)
            {
                if (blackPlayers[i].name.Equals(name))
                    return true;
            }
            return false;
        }

        public bool isFriendId(string id)
        {
            for (int i = 0; i < blackPlayers.Length; ++i)
            {
                if (blackPlayers[i].id.Equals(id))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// ブラックリスト登録可能か
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool isInvite(string name)
        {
            if (blackPlayers.Length >= BlackList.MAX_BLACK_PLAYER)
                return false;
            if (this.isFriend(name))
                return false;
            return true;
        }
    }

    public class BlackPlayer
    {
        public string id;
        public string name;

        public BlackPlayer()
        {
        }
    }
}
