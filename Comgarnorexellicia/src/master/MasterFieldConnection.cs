/*
 * Answers whether one field leads straight to another and finds a route between two fields, using
 * a flat int table of adjacency records that a server response can replace. Each record is a field
 * id, a neighbour count and that many neighbour ids; SearchIndex walks the table record by record,
 * and both CheckNextID and SearchRoot start from it. SearchRoot runs a depth-first search that
 * keeps the current path in the static IdRootQueue FieldIdRootWork. It copies that path to
 * FieldIdRoot each time the target is met and lowers the depth limit, so only shorter routes are
 * tried afterwards. All search state is static and shared across calls.
 */
using System;

namespace com.garnorex.ellicia.master
{

	using DataRequestProtocol = com.garnorex.ellicia.network.DataRequestProtocol;

	public class MasterFieldConnection : DataRequestProtocol
	{
		private static int smTargetID;
		private static int smStackCount;
		private static int smStackCountMax;
		private static IdRootQueue FieldIdRoot;
		private static IdRootQueue FieldIdRootWork;

		public MasterFieldConnection() : base()
		{
			category = 2;
			command = 38;
			requestAll();
		}

		public override bool getParameter(java.io.DataInputStream dis)
		{
			try
			{
				getResponseHeader(dis);
				// An int that comes before the count is read and discarded.
				dis.readInt();
				// count is the number of ints in the table, not the number of records.
				int count = dis.readInt();
				// Loaded data replaces the built-in table once every record is read. Any read error
				// returns false and keeps the current table.
				int[] loaded = new int[count];
				for (int j = 0; j < count; j++)
				{
					loaded[j] = dis.readInt();
				}
				ConnectionData = loaded;
			}
			catch (Exception ec)
			{
				ExMethod.printStackTrace(ec);
				return false;
			}
			return true;
		}

		protected override void setOriginalParameter(java.io.DataOutputStream dos)
		{
		}

		/// <summary>
		/// Built-in table in the record layout that SearchIndex expects, used until getParameter
		/// replaces it.
		/// </summary>
		private static int[] ConnectionData = new int[]{63, 4, 222, 11, 16, 9, 222, 2, 63, 223, 223, 1, 222, 9, 3, 11, 23, 10, 23, 2, 9, 96, 96, 1, 23, 10, 3, 9, 4, 7, 4, 4, 10, 124, 82, 404, 124, 1, 4, 7, 4, 10, 16, 248, 211, 16, 4, 63, 7, 9, 65, 248, 2, 7, 249, 249, 2, 248, 253, 253, 2, 249, 254, 254, 2, 253, 255, 255, 2, 254, 256, 256, 2, 255, 257, 257, 2, 256, 270, 270, 2, 257, 271, 271, 2, 270, 272, 272, 2, 271, 273, 273, 2, 272, 332, 65, 1, 16, 211, 2, 7, 212, 212, 2, 211, 213, 11, 3, 63, 9, 8, 8, 3, 11, 56, 372, 56, 2, 8, 57, 57, 1, 56, 372, 4, 8, 64, 373, 164, 64, 3, 372, 2, 41, 2, 2, 64, 29, 29, 2, 2, 586, 586, 4, 29, 588, 587, 589, 588, 2, 586, 3, 3, 1, 588, 587, 1, 586, 589, 1, 586, 373, 2, 372, 421, 421, 2, 373, 422, 422, 2, 421, 495, 495, 2, 422, 496, 496, 2, 495, 497, 497, 1, 496, 164, 2, 372, 167, 167, 3, 164, 168, 166, 168, 2, 167, 165, 165, 2, 168, 166, 166, 3, 165, 538, 167, 538, 1, 166, 41, 2, 64, 42, 42, 3, 41, 45, 43, 45, 3, 42, 44, 46, 44, 2, 45, 114, 114, 3, 44, 113, 115, 113, 2, 114, 117, 117, 2, 113, 115, 115, 3, 117, 116, 114, 116, 1, 115, 43, 1, 42, 46, 2, 45, 48, 48, 2, 46, 47, 47, 2, 48, 70, 70, 2, 47, 147, 147, 2, 70, 149, 149, 2, 147, 148, 148, 4, 149, 187, 152, 525, 187, 1, 148, 152, 2, 148, 153, 153, 1, 152, 525, 1, 148, 82, 2, 4, 75, 75, 3, 82, 76, 71, 76, 1, 75, 71, 6, 75, 77, 189, 190, 428, 199, 77, 5, 71, 79, 81, 80, 78, 79, 1, 77, 81, 1, 77, 80, 1, 77, 78, 1, 77, 189, 1, 71, 190, 2, 71, 200, 428, 1, 71, 199, 1, 71, 404, 2, 4, 403, 403, 2, 404, 406, 406, 3, 403, 408, 407, 408, 2, 406, 503, 503, 2, 408, 529, 529, 2, 503, 565, 565, 2, 529, 563, 563, 2, 565, 564, 564, 2, 563, 616, 616, 2, 564, 619, 619, 2, 616, 641, 641, 3, 619, 663, 672, 663, 1, 641, 672, 1, 641, 673, 2, 672, 685, 685, 2, 673, 691, 691, 1, 685, 381, 3, 383, 382, 509, 382, 2, 381, 532, 383, 2, 381, 335, 509, 1, 381, 532, 1, 382, 335, 2, 333, 383, 333, 3, 335, 334, 332, 332, 5, 273, 333, 381, 388, 389, 334, 1, 333};

		/// <returns> true:移動可能 false:移動不可能 </returns>
		public static bool CheckNextID(int nextID, int nowID)
		{
			// For a record 10, 2, 11, 12, CheckNextID(12, 10) finds the record for 10, reads count
			// 2 at index+1, then compares 11 and 12 and returns true; an unknown nowID returns
			// false.
			int index = SearchIndex(nowID);
			if (index < 0)
			{
				return false;
			}
			index++;
			int count = ConnectionData[index];
			index++;
			for (int i = 0; i < count; i++)
			{
				if (ConnectionData[index + i] == nextID)
				{
					return true;
				}
			}
			return false;
		}

		public static IdRootQueue SearchRoot(int targetID, int nowID)
		{
			// Resets all shared search state; because the working path starts with nowID, a found
			// route lists nowID first and targetID last.
			smTargetID = targetID;
			FieldIdRoot = null;
			FieldIdRootWork = new IdRootQueue();
			FieldIdRootWork.Push(nowID);
			// int.MaxValue means there is no depth limit until a first route is found.
			smStackCountMax = int.MaxValue;
			smStackCount = 0;
			int index = SearchIndex(nowID);
			if (index == -1)
			{
				return null;
			}
			// When nowID equals targetID, SearchId returns at once and the result stays null.
			SearchId(index);
			// If the target is never reached, this returns null.
			return FieldIdRoot;
		}

		private static void SearchId(int index)
		{
			// smStackCount is the current recursion depth; reaching smStackCountMax prunes this
			// branch, because it cannot beat the route already saved.
			smStackCount++;
			if (smStackCount >= smStackCountMax)
			{
				smStackCount--;
				return;
			}
			int fieldID = ConnectionData[index];
			if (fieldID == smTargetID)
			{
				smStackCount--;
				return;
			}
			int count = ConnectionData[index + 1];
			for (int i = 0; i < count; i++)
			{
				// Each neighbour is tested against the target before any descent, so a route is
				// recorded at the depth where the target first shows up as a neighbour.
				int nextID = ConnectionData[index + i + 2];
				if (nextID == smTargetID)
				{
					FieldIdRootWork.Push(nextID);
					FieldIdRoot = null;
					// Copy builds new nodes, so later changes to the working path leave the saved
					// route alone; setting the limit to this depth keeps only strictly shorter
					// routes from now on.
					FieldIdRootWork.Copy(ref FieldIdRoot);
					smStackCountMax = smStackCount;
					smStackCount--;
					// Removing the target again puts the working path back to the state it had on
					// entry.
					FieldIdRootWork.DeleteLast();
					return;
				}
				// Fields already on the current path are skipped, which stops the search from
				// going round cycles.
				if (FieldIdRootWork.SearchData(nextID))
				{
					continue;
				}
				FieldIdRootWork.Push(nextID);
				int nextIndex = SearchIndex(nextID);
				// A neighbour that has no record of its own is pushed and popped again without
				// recursion.
				if (nextIndex != -1)
				{
					SearchId(nextIndex);
				}
				FieldIdRootWork.DeleteLast();
			}
			smStackCount--;
		}

		private static int SearchIndex(int targetID)
		{
			// Steps by record length, count + 2: from a record 10, 2, 11, 12 at i = 0, the next
			// record starts at i = 4.
			for (int i = 0; i < ConnectionData.Length; i += ConnectionData[i + 1] + 2)
			{
				if (ConnectionData[i] == targetID)
				{
					return i;
				}
			}
			return -1;
		}
	}

	/// <summary>
	/// Singly linked list whose head node is a sentinel holding -1. Every operation starts at
	/// head.next, so the head is never counted, searched or returned.
	/// </summary>
	public class IdRootQueue
	{
		private IdRootQueue next;
		private int data;

		public IdRootQueue()
		{
			next = null;
			this.data = -1;
		}

		private IdRootQueue(int dat)
		{
			next = null;
			this.data = dat;
		}

		public int Count()
		{
			int count = 0;
			for (IdRootQueue step = this.next; step != null; step = step.next)
			{
				count++;
			}
			return count;
		}

		public void Copy(ref IdRootQueue dest)
		{
			dest = new IdRootQueue();
			for (IdRootQueue step = this.next; step != null; step = step.next)
			{
				dest.Push(step.data);
			}
		}

		public bool SearchData(int target)
		{
			for (IdRootQueue step = this.next; step != null; step = step.next)
			{
				if (step.data == target)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Appends at the tail after walking the whole list.
		/// </summary>
		public void Push(int addData)
		{
			for (IdRootQueue step = this; step != null; step = step.next)
			{
				if (step.next == null)
				{
					step.next = new IdRootQueue(addData);
					return;
				}
			}
		}

		/// <summary>
		/// Removes from the front and returns -1 when the list is empty.
		/// </summary>
		public int Pop()
		{
			if (next == null)
			{
				return -1;
			}
			int temp = next.data;
			next = next.next;
			return temp;
		}

		/// <summary>
		/// Unlinks the tail node; on an empty list the loop never runs and nothing changes.
		/// </summary>
		public void DeleteLast()
		{
			for (IdRootQueue step = this; step.next != null; step = step.next)
			{
				if (step.next.next == null)
				{
					step.next = null;
					return;
				}
			}
		}
	}
}
