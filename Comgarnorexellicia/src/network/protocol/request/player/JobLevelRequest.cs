/*
 * Reads the character's job levels (category 5, command 12) into one JobLevel wrapped in a
 * one-element array. Each JobLevelData record carries id, level, experience and two skill-slot
 * counts. The current job id that follows them is used to construct the JobLevel.
 */
using System;
using java.io;
using com.garnorex.ellicia;
using com.garnorex.ellicia.character.status;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.network.protocol;
namespace com.garnorex.ellicia.network.protocol.request.player {
  public class JobLevelRequest : DataRequestProtocol {
    public JobLevelRequest() : base() {
      base.category = 5;
      base.command = 12;
      base.requestAll();
    }

    public override bool getParameter(DataInputStream dis) {
      
      JobLevel jobLv = null;
      try {
        base.getResponseHeader(dis);
        int i = dis.readInt();
        
        JobLevelData[] jobDts = new JobLevelData[i];
        for (int j = 0; j < i; j++) {
          jobDts[j] = new JobLevelData(dis.readInt());
          jobDts[j].level = dis.readShort();
          jobDts[j].experience = dis.readLong();
          
          jobDts[j].skillSlotCurrent = dis.readInt();
          jobDts[j].skillSlotPreserve = dis.readInt();
        }
        
        int nowJolId = dis.readInt();
        
        jobLv = new JobLevel(nowJolId);
        // The jobs array is sized to MASTER_JOBS, and each record goes to index id - 1, so id 3
        // lands at jobs[2]. Jobs the server omits stay null. An id outside 1..MASTER_JOBS.Length
        // throws and fails the whole parse.
        jobLv.jobs = new JobLevelData[MasterData.MASTER_JOBS.Length];
        
        for (int k = 0; k < jobDts.Length; k++) {
          jobLv.jobs[jobDts[k].id - 1] = jobDts[k];
        }
      }
      catch (Exception ex) {
        
        ExMethod.printStackTrace(ex);
        this.datas = null;
        return false;
      }

      this.datas = (new JobLevel[] { jobLv });
      return true;
    }

    protected override void setOriginalParameter(DataOutputStream dos) {
      
    }
  }
}
