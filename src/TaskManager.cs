/*
 * Checks one workshop's fourteen one-time tasks and reports each that has just been met.
 * checkTasks is run as a coroutine, so it must be started with StartCoroutine. After a one-second
 * wait it tests each task in index order against counters kept in gameCTRL. Each task whose
 * condition holds is marked done and its title and coin reward are written into hamCTRL's
 * task-done fields, followed by hamCTRL.uiChange(73) and, for most tasks, an XP grant.
 */
using UnityEngine;
using System.Collections;

public class TaskManager : MonoBehaviour {
    /// <summary>
    /// Receives the task-done title, the reward text and LastTaskReward, and the uiChange and addXP
    /// calls.
    /// </summary>
    public hamburgerManager hamCTRL;
    /// <summary>
    /// Supplies the per-workshop task flags, titles and rewards, plus the worker counts and the
    /// factory counters that the conditions read.
    /// </summary>
    public gameManager gameCTRL;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    /// <summary>
    /// workshop indexes _freeTasks, factoryWorkerCount and factories alike, and each task's isdone,
    /// freeT and RewardfreeT arrays need at least 14 entries. Several tasks can be met in one call.
    /// Each is then marked done and gets its XP, but the popup fields and LastTaskReward keep the
    /// last one's values. For example, with totalProduct at 25 and tasks 2 and 3 open, both
    /// complete, XP 2 and 4 are added, and task 3's title and reward remain.
    /// </summary>
    public IEnumerator checkTasks(int workshop)
    {
        int indx = 0;

        // The conditions are read only after this one-second delay, so any counter change made in
        // that second is counted.
        yield return new WaitForSeconds(1.0f);
        
        // Tasks 0 and 1 depend on the workshop's worker count, at thresholds 4 and 5. Six workers
        // with both open complete both in this call.
        if (!gameCTRL._freeTasks[workshop].isdone[indx] && gameCTRL.factoryWorkerCount[workshop] >= 4)
        {
            // The flag is set before anything else in the block, so a later call skips this task
            // even though the condition still holds.
            gameCTRL._freeTasks[workshop].isdone[indx] = true;
            hamCTRL.uiTaskDone_title.text = Fa.faConvert(gameCTRL._freeTasks[workshop].freeT[indx]);
            // The reward is appended to the converted label as a number. Task 1 calls ToString
            // explicitly, and the resulting text is the same.
            hamCTRL.uiTaskDone_reward.text = Fa.faConvert("سکه ") + gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.LastTaskReward = gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.uiChange(73);
            hamCTRL.addXP(20);
        }
        indx = 1;
        if (!gameCTRL._freeTasks[workshop].isdone[indx] && gameCTRL.factoryWorkerCount[workshop] >= 5)
        {
            gameCTRL._freeTasks[workshop].isdone[indx] = true;
            hamCTRL.uiTaskDone_title.text = Fa.faConvert(gameCTRL._freeTasks[workshop].freeT[indx]);
            hamCTRL.uiTaskDone_reward.text = Fa.faConvert("سکه ") + gameCTRL._freeTasks[workshop].RewardfreeT[indx].ToString();
            hamCTRL.LastTaskReward = gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.uiChange(73);
            hamCTRL.addXP(40);
        }

        indx = 2;
        // Tasks 2 to 7 use the factory's totalProduct, with rising thresholds of 10, 20, 50, 80,
        // 500 and 1000. A total of 600 reached in one jump completes tasks 2 through 6 at once,
        // adding 2+4+10+20+40 = 76 XP.
        if (!gameCTRL._freeTasks[workshop].isdone[indx] && gameCTRL.factories[workshop].uiClass.totalProduct >= 10)
        {
            gameCTRL._freeTasks[workshop].isdone[indx] = true;
            hamCTRL.uiTaskDone_title.text = Fa.faConvert(gameCTRL._freeTasks[workshop].freeT[indx]);
            hamCTRL.uiTaskDone_reward.text = Fa.faConvert("سکه ") + gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.LastTaskReward = gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.uiChange(73);
            hamCTRL.addXP(2);
        }
        indx = 3;
        if (!gameCTRL._freeTasks[workshop].isdone[indx] && gameCTRL.factories[workshop].uiClass.totalProduct >= 20)
        {
            gameCTRL._freeTasks[workshop].isdone[indx] = true;
            hamCTRL.uiTaskDone_title.text = Fa.faConvert(gameCTRL._freeTasks[workshop].freeT[indx]);
            hamCTRL.uiTaskDone_reward.text = Fa.faConvert("سکه ") + gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.LastTaskReward = gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.uiChange(73);
            hamCTRL.addXP(4);
        }
        indx = 4;
        if (!gameCTRL._freeTasks[workshop].isdone[indx] && gameCTRL.factories[workshop].uiClass.totalProduct >= 50)
        {
            gameCTRL._freeTasks[workshop].isdone[indx] = true;
            hamCTRL.uiTaskDone_title.text = Fa.faConvert(gameCTRL._freeTasks[workshop].freeT[indx]);
            hamCTRL.uiTaskDone_reward.text = Fa.faConvert("سکه ") + gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.LastTaskReward = gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.uiChange(73);
            hamCTRL.addXP(10);
        }
        indx = 5;
        if (!gameCTRL._freeTasks[workshop].isdone[indx] && gameCTRL.factories[workshop].uiClass.totalProduct >= 80)
        {
            gameCTRL._freeTasks[workshop].isdone[indx] = true;
            hamCTRL.uiTaskDone_title.text = Fa.faConvert(gameCTRL._freeTasks[workshop].freeT[indx]);
            hamCTRL.uiTaskDone_reward.text = Fa.faConvert("سکه ") + gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.LastTaskReward = gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.uiChange(73);
            hamCTRL.addXP(20);
        }
        indx = 6;
        if (!gameCTRL._freeTasks[workshop].isdone[indx] && gameCTRL.factories[workshop].uiClass.totalProduct >= 500)
        {
            gameCTRL._freeTasks[workshop].isdone[indx] = true;
            hamCTRL.uiTaskDone_title.text = Fa.faConvert(gameCTRL._freeTasks[workshop].freeT[indx]);
            hamCTRL.uiTaskDone_reward.text = Fa.faConvert("سکه ") + gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.LastTaskReward = gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.uiChange(73);
            hamCTRL.addXP(40);
        }
        indx = 7;
        if (!gameCTRL._freeTasks[workshop].isdone[indx] && gameCTRL.factories[workshop].uiClass.totalProduct >= 1000)
        {
            gameCTRL._freeTasks[workshop].isdone[indx] = true;
            hamCTRL.uiTaskDone_title.text = Fa.faConvert(gameCTRL._freeTasks[workshop].freeT[indx]);
            hamCTRL.uiTaskDone_reward.text = Fa.faConvert("سکه ") + gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.LastTaskReward = gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.uiChange(73);
            hamCTRL.addXP(100);
        }

        indx = 8;
        // Tasks 8, 9 and 11 are met by the first insure, fire-off or rush counted, that is, any
        // value above zero. These three grant no XP, only the coin reward shown.
        if (!gameCTRL._freeTasks[workshop].isdone[indx] && gameCTRL.factories[workshop].uiClass.insureIndex > 0)
        {
            gameCTRL._freeTasks[workshop].isdone[indx] = true;
            hamCTRL.uiTaskDone_title.text = Fa.faConvert(gameCTRL._freeTasks[workshop].freeT[indx]);
            hamCTRL.uiTaskDone_reward.text = Fa.faConvert("سکه ") + gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.LastTaskReward = gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.uiChange(73);
        }
        indx = 9;
        if (!gameCTRL._freeTasks[workshop].isdone[indx] && gameCTRL.factories[workshop].uiClass.fireOffCount > 0)
        {
            gameCTRL._freeTasks[workshop].isdone[indx] = true;
            hamCTRL.uiTaskDone_title.text = Fa.faConvert(gameCTRL._freeTasks[workshop].freeT[indx]);
            hamCTRL.uiTaskDone_reward.text = Fa.faConvert("سکه ") + gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.LastTaskReward = gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.uiChange(73);
        }
        indx = 10;
        // Task 10 needs fireOffCount of at least 20. Starting from zero, one call seeing 20
        // completes both task 9 and task 10.
        if (!gameCTRL._freeTasks[workshop].isdone[indx] && gameCTRL.factories[workshop].uiClass.fireOffCount >= 20)
        {
            gameCTRL._freeTasks[workshop].isdone[indx] = true;
            hamCTRL.uiTaskDone_title.text = Fa.faConvert(gameCTRL._freeTasks[workshop].freeT[indx]);
            hamCTRL.uiTaskDone_reward.text = Fa.faConvert("سکه ") + gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.LastTaskReward = gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.uiChange(73);
            hamCTRL.addXP(20);
        }

        indx = 11;
        // Tasks 11 to 13 follow rushCount at thresholds of more than zero, 20 and 100, giving 0,
        // 10 and 40 XP.
        if (!gameCTRL._freeTasks[workshop].isdone[indx] && gameCTRL.factories[workshop].uiClass.rushCount > 0)
        {
            gameCTRL._freeTasks[workshop].isdone[indx] = true;
            hamCTRL.uiTaskDone_title.text = Fa.faConvert(gameCTRL._freeTasks[workshop].freeT[indx]);
            hamCTRL.uiTaskDone_reward.text = Fa.faConvert("سکه ") + gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.LastTaskReward = gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.uiChange(73);
        }
        indx = 12;
        if (!gameCTRL._freeTasks[workshop].isdone[indx] && gameCTRL.factories[workshop].uiClass.rushCount >= 20)
        {
            gameCTRL._freeTasks[workshop].isdone[indx] = true;
            hamCTRL.uiTaskDone_title.text = Fa.faConvert(gameCTRL._freeTasks[workshop].freeT[indx]);
            hamCTRL.uiTaskDone_reward.text = Fa.faConvert("سکه ") + gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.LastTaskReward = gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.uiChange(73);
            hamCTRL.addXP(10);
        }
        indx = 13;
        if (!gameCTRL._freeTasks[workshop].isdone[indx] && gameCTRL.factories[workshop].uiClass.rushCount >= 100)
        {
            gameCTRL._freeTasks[workshop].isdone[indx] = true;
            hamCTRL.uiTaskDone_title.text = Fa.faConvert(gameCTRL._freeTasks[workshop].freeT[indx]);
            hamCTRL.uiTaskDone_reward.text = Fa.faConvert("سکه ") + gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.LastTaskReward = gameCTRL._freeTasks[workshop].RewardfreeT[indx];
            hamCTRL.uiChange(73);
            hamCTRL.addXP(40);
        }


    }
}
