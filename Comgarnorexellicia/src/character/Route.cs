/*
 * Stores navigation waypoints as a doubly linked list whose head and tail sit in a two-entry
 * array, with index 0 as the head and index 1 as the tail (hip). PushNode adds at the tail,
 * PopNode removes from the tail and Put_Head_Forward advances the head, while Count, Search and
 * CheckNode walk the next links from the head. GetVHead, ShortCut and ShortCutHip shorten the path
 * by relinking two nodes whenever NavigationRun.StraightSearch reports a straight line between
 * them, which drops the nodes in between from the next chain. Optimization removes middle nodes
 * where two successive legs point almost the same way. The shortcut loops return early once
 * NavigationRun.searchExe is false.
 */
using System;

namespace com.garnorex.ellicia.character
{

	using Heightmap = com.garnorex.ellicia.media.Heightmap;
	using VectorUtil = com.garnorex.ellicia.util.VectorUtil;
	using Vector3D = com.tordetra.ui.util3d.Vector3D;

	public class Route
	{
		public const int headIndex = 0;
		public const int hipIndex = 1;
		/// <summary>
		/// Length of the node array that every static method here expects.
		/// </summary>
		public const int IndexMAX = 2;
		private Route next, prev;
		public Vector3D Pos
		{
			get
			{
				return pos;
			}
		}
		private Vector3D pos;
		/// <summary>
		/// Angle tolerance for Optimization, in the units returned by VectorUtil.get2DDegree; two
		/// legs whose angles differ by less than this count as one straight line.
		/// </summary>
		private const float safeDegree = 1.0f;
		private const int N = 0;
		private const int NE = 1;
		private const int E = 2;
		private const int SE = 3;
		private const int S = 4;
		private const int SW = 5;
		private const int W = 6;
		private const int NW = 7;
		public const int DIRRECTION_WAY_MAX = 8;
		public Route()
		{
			next = null;
			prev = null;
			pos = null;
			x = 0;
			z = 0;
		}
		public Route getNext()
		{
			return next;
		}
		public void SetPos(Vector3D vec)
		{
			// The vector is copied, and its truncated X and Z are cached for CheckNode's grid-cell
			// comparison; for example 3.9 and -0.5 become 3 and 0.
			pos = new Vector3D(vec);
			x = (int)vec.getX();
			z = (int)vec.getZ();
		}
		public static Route PopNode(Route[] nodeArray)
		{
			// Removes the tail and returns it, or returns null on an empty list. When the tail has
			// no prev it was the only node, so both entries become null; otherwise its prev
			// becomes the new tail.
			Route rt = nodeArray[1];
			if (rt != null)
			{
				if (rt.prev == null)
				{
					nodeArray[0] = null;
					nodeArray[1] = null;
				}
				else
				{
					nodeArray[1] = nodeArray[1].prev;
					nodeArray[1].next = null;
					rt.prev = null;
				}
			}
			return rt;
		}
		public static void PushNode(Route[] nodeArray, Route r)
		{
			// The links are reset first so that a node popped earlier can be pushed again without
			// keeping its old neighbours.
			r.next = null;
			r.prev = null;
			if (nodeArray[0] == null)
			{
				nodeArray[0] = r;
				// A single node is both the head and the tail.
				nodeArray[1] = nodeArray[0];
			}
			else
			{
				nodeArray[1].next = r;
				r.prev = nodeArray[1];
				nodeArray[1] = r;
			}
		}
		public static int Count(Route[] nodeArray)
		{
			int count = 0;
			// Only nodes reachable from the head through next are counted, so nodes cut out by a
			// shortcut do not add to the count.
			Route rt = nodeArray[0];
			while (rt != null)
			{
				count++;
				rt = rt.next;
			}
			return count;
		}
		public static Route GetVHead(Route[] nodeArray, Heightmap hmap)
		{
			// Walks back from the tail and returns the first node, nearest the tail, that has a
			// straight line to the head's position; the probe's Y is reset to the head's height on
			// each pass. The node right after the head is never tested, null means none was found,
			// and the head must not be null.
			Vector3D pos = new Vector3D(nodeArray[0].pos);
			Route _pt = nodeArray[1];
			while (_pt != null && _pt.prev != nodeArray[0])
			{
				pos.setY(nodeArray[0].pos.getY());
				if (NavigationRun.StraightSearch(null, _pt.pos, pos, hmap))
				{
					return _pt;
				}
				_pt = _pt.prev;
			}
			return null;
		}
		public static void ShortCutHip(Route[] nodeArray, Heightmap hmap, Route vHead)
		{
			Vector3D pos = new Vector3D();
			Route _ptHip, _ptHead;
			// Starts from vHead when one is given, else from the head, and tries to link that node
			// straight to the tail. On success it becomes the tail's prev, and the nodes in
			// between leave the chain.
			_ptHead = (vHead == null) ? nodeArray[0] : vHead;
			_ptHip = _ptHead;
			while (_ptHip != null && _ptHip != nodeArray[1])
			{
				if (!NavigationRun.searchExe)
				{
					return;
				}
				pos.set(_ptHip.pos);
				if (NavigationRun.StraightSearch(null, nodeArray[1].pos, pos, hmap))
				{
					_ptHip.next = nodeArray[1];
					nodeArray[1].prev = _ptHip;
					break;
				}
				else
				{
					// After a failed check the start node moves forward three nodes, so only every
					// third node is tested.
					for (int i = 0; i < 3 && _ptHip != null; i++)
						_ptHip = _ptHip.next;
				}
			}
		}
		public static void ShortCut(Route[] nodeArray, Heightmap hmap, Route vHead, bool skip = true)
		{
			Vector3D pos = new Vector3D();
			Route _ptHip, _ptHead, _ptDebug;
			_ptHead = (vHead == null) ? nodeArray[0] : vHead;
			_ptHip = _ptHead;
			// For each start node, scans back from the tail for the farthest node reachable in a
			// straight line and links the two directly. With skip true both scans move three nodes
			// per step; otherwise they move one.
			while (_ptHip != null && _ptHip != nodeArray[1])
			{
				_ptDebug = nodeArray[1];
				// The inner scan stops at the node right after the start node, since that pair is
				// already linked.
				while (_ptDebug != null && _ptDebug.prev != _ptHip)
				{
					if (!NavigationRun.searchExe)
					{
						return;
					}
					pos.set(_ptHip.pos);
					if (NavigationRun.StraightSearch(null, _ptDebug.pos, pos, hmap))
					{
						_ptDebug.prev = _ptHip;
						_ptHip.next = _ptDebug;
						break;
					}
					else
					{
						if (skip)
						{
							for (int i = 0; i < 3 && _ptDebug != null && _ptDebug.prev != _ptHip; i++)
								_ptDebug = _ptDebug.prev;
						}
						else
						{
							_ptDebug = _ptDebug.prev;
						}
					}
				}
				if (skip)
				{
					for (int i = 0; i < 3 && _ptHip != null; _ptHip = _ptHip.next, i++)
					{
					}
				}
				else
				{
					_ptHip = _ptHip.next;
				}
			}
		}
		public static bool RL_StraightSearch(Vector3D nowPos, Vector3D aimPos, Heightmap hmap)
		{
			// vec is the direction from nowPos to aimPos, passed through verticalY and scaled to
			// 0.7 units. leftVec applies verticalY twice more to give a second offset, and both
			// offset copies of the segment must pass StraightSearch for a true result.
			Vector3D vec = aimPos - nowPos;
			vec.normalize();
			vec.verticalY();
			vec *= 0.7f;
			Vector3D leftVec = new Vector3D(vec);
			Vector3D testPos1 = nowPos + vec, testPos2 = aimPos + vec;
			if (NavigationRun.StraightSearch(null, testPos2, testPos1, hmap) == false)
			{
				return false;
			}
			leftVec.verticalY();
			leftVec.verticalY();
			testPos1 = (nowPos + leftVec);
			testPos2 = aimPos + leftVec;
			if (NavigationRun.StraightSearch(null, testPos2, testPos1, hmap) == false)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// コーナリング・タスクが1つの場合の効率
		/// </summary>
		/// <param name="nodeArray"></param>
		/// <param name="vhip"></param>
		public static void Optimization(Route[] nodeArray, Route vhip)
		{
			if (vhip == null) return;
			float base_nDegree = 0;
			float compareNodeDegree = 0;
			Route _ptHip = vhip;
			// Each pass takes the hip node, its prev (the middle node) and the node before that.
			// If the leg into the hip and the leg into the middle node differ by less than
			// safeDegree, for example 90 and 90.5, the middle node is unlinked and the hip is
			// tested again against its new prev. Otherwise the walk moves one node toward the
			// head.
			while (_ptHip != null && (_ptHip.prev != null && _ptHip.prev.prev != null))
			{
				Route _ptHead = _ptHip.prev;
				Route _ptPrev = _ptHead.prev;
				base_nDegree = getToPrev2DDegree(_ptHip);
				compareNodeDegree = getToPrev2DDegree(_ptHead);
				// A NaN angle marks a node without prev and ends the pass.
				if (System.Single.IsNaN(base_nDegree) || System.Single.IsNaN(compareNodeDegree))
				{
					return;
				}
				float defrenceDeg = base_nDegree - compareNodeDegree;
				if (defrenceDeg < safeDegree && defrenceDeg > -safeDegree)
				{
					_ptHip.prev = _ptPrev;
					_ptPrev.next = _ptHip;
					_ptHead.prev = null;
					_ptHead.next = null;
				}
				else
				{
					_ptHip = _ptHip.prev;
				}
			}
		}
		private static float getToPrev2DDegree(Route manageNode)
		{
			if (manageNode.prev == null)
			{
				return System.Single.NaN;
			}
			float deg = VectorUtil.get2DDegree(manageNode.prev.pos, manageNode.pos);
			return deg;
		}
		/// <summary>
		/// 次のタスクに変更
		/// </summary>
		/// <param name="nodeArray"></param>
		public static void Put_Head_Forward(Route[] nodeArray)
		{
			// Advancing past the only remaining node empties the list.
			if (nodeArray[0] == nodeArray[1])
			{
				nodeArray[0] = null;
				nodeArray[1] = null;
				return;
			}
			nodeArray[0] = nodeArray[0].next;
			if (nodeArray[0] != null)
			{
				// The old head is detached from the new head in both directions.
				nodeArray[0].prev.next = null;
				nodeArray[0].prev = null;
			}
			else
			{
				nodeArray[1] = null;
			}
		}
		public static Route PushNode(Vector3D pos, Route[] nodeArray)
		{
			// Adds a new node at the tail and gives it a copy of pos.
			Route _pt = PushNode(nodeArray);
			_pt.SetPos(pos);
			return _pt;
		}
		private static Route PushNode(Route[] nodeArray)
		{
			if (nodeArray[0] == null)
			{
				nodeArray[0] = new Route();
				nodeArray[1] = nodeArray[0];
			}
			else
			{
				Route _pt = new Route();
				nodeArray[1].next = _pt;
				_pt.prev = nodeArray[1];
				nodeArray[1] = _pt;
			}
			return nodeArray[1];
		}
		/// <summary>
		/// 経路情報を削除する。
		/// 経路情報の管理はpt・nextで行い、seachNodeの管理はprevで行う
		/// 
		/// </summary>
		public static void Clear(Route[] nodeArray)
		{
			// Breaks only the next links, from the tail back; the prev links stay. Both entries
			// are cleared, so the list reads as empty.
			Route tempPT = nodeArray[1];
			while (tempPT != null)
			{
				tempPT.next = null;
				tempPT = tempPT.prev;
			}
			nodeArray[0] = null;
			nodeArray[1] = null;
		}
		public static Route Search(Vector3D vec, Route[] nodeArray)
		{
			Route pt = nodeArray[0];
			while (pt != null)
			{
				// Returns the first node from the head whose position is within a distance of 1 of
				// vec.
				if ((pt.pos - vec).GetLength() <= 1f)
				{
					return pt;
				}
				pt = pt.next;
			}
			return null;
		}
		private int x, z;
		public bool CheckNode(Route[] nodeArray)
		{
			Route pt = nodeArray[0];
			while (pt != null)
			{
				// Returns false when another node reachable from the head lies in the same
				// truncated X/Z cell as this one; height is ignored.
				if (pt != this && pt.x == x && pt.z == z)
				{
					return false;
				}
				pt = pt.next;
			}
			return true;
		}
	}
}
