/*
 * Tracks a rotating weapon event: the featured arm, whether the event is shown or over, and a
 * timestamp kept as a DateTime.ToBinary long.
 */
using System;

[System.Serializable]
public class ModelEvent
{
    public GameSupport.PLAYER_ARMS playerArm{set;get;}

    public bool isOverEvent{set;get;}

    public bool isShowEvent{set;get;}

    public long dateTime{set;get;}

    public ModelEvent(){}

    public ModelEvent(bool isOverEvent)
    {
        this.playerArm = GameSupport.PLAYER_ARMS.DUAL_PISTOL;

        this.isShowEvent = true;

        this.dateTime = DateTime.Now.ToBinary();
    }

    public void SetShowEvent(bool b){
        this.isShowEvent = b;
    }

    public void OnResetTime(){
        this.dateTime = DateTime.Now.ToBinary();
    }

    public void OnResetEvent(){
        this.isOverEvent = false;

        this.isShowEvent = true;

        // Steps to the next PLAYER_ARMS value, so value 5 becomes 6. Stepping past 11 fixes the
        // arm at NUCLEAR_GUN and marks the event over and hidden.
        int armIndex = (int) this.playerArm;
        armIndex ++;
        if(armIndex >11){
            this.playerArm = GameSupport.PLAYER_ARMS.NUCLEAR_GUN;

            this.isOverEvent = true;

            this.isShowEvent = false;
        }else {
            this.playerArm = (GameSupport.PLAYER_ARMS)armIndex;
        }
        // Every reset stamps the current time, whichever branch ran.
        this.dateTime = DateTime.Now.ToBinary();
    }
}
