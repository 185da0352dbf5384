/*
 * Reports the player's position in periodic requests (category 5, command 16): the account id,
 * field id and an area byte, then a chain of footsteps (x, y, z, degree, warp flag). set adds
 * footsteps to a pending chain, setSendData moves them onto the outgoing chain, and dispose
 * releases that chain. Calling set with no argument forces a send even when there are no
 * footsteps. On success, the reply updates the stored area and may carry a field move, exposed in
 * moveFieldId and moveFootstep.
 */
using System;
using com.garnorex.ellicia.character.log;
using com.garnorex.ellicia.data.field;
using java.io;

namespace com.garnorex.ellicia.network.protocol.set.player
{
	public class PlayerSavePosition : PeriodicDataSetProtocol
	{
		public PlayerSavePosition()
		{
			category = 5;
			command = 16;
			isUpdate = false;
			footstep = null;
			sendFootstep = null;
			lastMstFieldId = 0;
			changeArea = 0;
			moveFieldId = 0;
			moveFootstep = null;
		}
		public void set()
		{
			isUpdate = true;
		}
		/// <summary>
		/// Appends to the tail of the pending chain, keeping any next links the argument already
		/// has.
		/// </summary>
		public void set(Footstep footstep)
		{
			if (this.footstep == null)
			{
				this.footstep = footstep;
				return;
			}
			for (Footstep footstep2 = this.footstep; footstep2 != null; footstep2 = footstep2.next)
			{
				if (footstep2.next == null)
				{
					footstep2.next = footstep;
					return;
				}
			}
		}
		/// <summary>
		/// Replaces the pending chain with this footstep instead of appending to it, so steps
		/// queued earlier are no longer pending.
		/// </summary>
		public void setFieldChange(Footstep footstep)
		{
			this.footstep = footstep;
		}
		/// <summary>
		/// The stored area is used once, by the next setParameter on the same field.
		/// </summary>
		public void setArea(sbyte area)
		{
			changeArea = area;
		}
		public override bool isSet()
		{
			bool result;
			// isUpdate alone is enough, so a request with zero footsteps can be sent.
			if (isUpdate)
			{
				result = true;
			}
			else
			{
				if (sendFootstep != null)
				{
					result = true;
				}
				else
				{
					if (footstep != null)
					{
						result = true;
					}
					else
					{
						result = false;
					}
				}
			}
			return result;
		}
		public override void setSendData()
		{
			if (sendFootstep == null)
			{
				sendFootstep = footstep;
			}
			else
			{
				for (Footstep footstep = sendFootstep; footstep != null; footstep = footstep.next)
				{
					if (footstep.next == null)
					{
						footstep.next = this.footstep;
						break;
					}
				}
			}
			footstep = null;
		}
		public override bool setParameter(DataOutputStream dos)
		{
			try
			{
				base.setRequestHeader(dos);
				dos.writeUTF(FieldData.ACCOUNT_PLAYER.id);
				dos.writeInt(FieldData.PLAYER_POSITION.mstFieldId);
				// When the field changed since the last write, 0 is sent and any stored area is
				// discarded. On the same field, an area stored by setArea is sent once; otherwise
				// the current area is sent. For example, field 12 then field 12 after setArea(3)
				// sends 3, and the write after that sends the current area. lastMstFieldId starts
				// at 0, so the first write takes the field-change branch unless the field id is 0.
				if (FieldData.PLAYER_POSITION.mstFieldId != lastMstFieldId)
				{
					dos.writeByte(0);
					changeArea = 0;
				}
				else
				{
					if (changeArea != 0)
					{
						dos.writeByte(changeArea);
						changeArea = 0;
					}
					else
					{
						dos.writeByte(FieldData.PLAYER_POSITION.area);
					}
				}
				// The field id is remembered for the comparison on the next write.
				lastMstFieldId = FieldData.PLAYER_POSITION.mstFieldId;
				int num = 0;
				for (Footstep footstep = sendFootstep; footstep != null; footstep = footstep.next)
				{
					num++;
				}
				dos.writeByte(num);
				for (Footstep footstep2 = sendFootstep; footstep2 != null; footstep2 = footstep2.next)
				{
					bool isWarp = footstep2.isWarp;
					if (isWarp)
					{
						// Trace output only; it does not change what is written.
						Tools.trace("warp=true count=" + num.ToString());
						Tools.trace("...");
					}
					dos.writeFloat(footstep2.x);
					dos.writeFloat(footstep2.y);
					dos.writeFloat(footstep2.z);
					dos.writeFloat(footstep2.degree);
					// The warp flag is written as one byte, 1 or 0.
					dos.writeByte((footstep2.isWarp != false) ? 1 : 0);
				}
			}
			catch (Exception ex)
			{
				ex.printStackTrace();
				return false;
			}
			return true;
		}
		protected override void getOriginalParameter(DataInputStream dis)
		{
			if (result)
			{
				FieldData.PLAYER_POSITION.area = dis.readByte();
				// A second byte of 1 means a move follows: a field id, then warp footstep data
				// read by createWarp.
				if (1 == dis.readByte())
				{
					moveFieldId = dis.readInt();
					Footstep footstep = new Footstep();
					footstep.createWarp(dis);
					moveFootstep = footstep;
				}
			}
		}
		public override void dispose()
		{
			// The outgoing chain is passed to Footstep.clear before it is dropped. Resetting
			// isUpdate stops a forced send from repeating.
			Footstep.clear(sendFootstep);
			sendFootstep = null;
			isUpdate = false;
		}
		private bool isUpdate;
		private Footstep footstep;
		private Footstep sendFootstep;
		private int lastMstFieldId;
		private sbyte changeArea;
		public int moveFieldId;
		public Footstep moveFootstep;
	}
}
