EXTERNAL get_current_alignment(x)
EXTERNAL check_if_quest_proposed(name)

VAR talks = 0

-> END

=== function round2(x) ===
~ return FLOAT(INT(x * 100 + 0.5)) / 100

=== intro ===
~ talks++
{ talks == 1:
    Hugo: Welcome to level two. # Narration:start
- else:
    Hugo: Back again? # Narration:start
}
Hugo: Day {round2(get_current_alignment(0))}, synth {round2(get_current_alignment(1))}, night {round2(get_current_alignment(2))}.
Hugo: Pick a job.
* {check_if_quest_proposed("FixTheLights")} [Fix the lights]
    Hugo: Off you go. # StartQuest:FixTheLights
    -> END
* {check_if_quest_proposed("NightSwim")} [Night swim]
    Hugo: Off you go. # StartQuest:NightSwim
    -> END
* {check_if_quest_proposed("DayMarket")} [Day market]
    Hugo: Off you go. # StartQuest:DayMarket
    -> END
* {check_if_quest_proposed("CalmTheCrowd")} [Calm the crowd]
    Hugo: Off you go. # StartQuest:CalmTheCrowd
    -> END
* {check_if_quest_proposed("FeedTheFish")} [Feed the fish]
    Hugo: Off you go. # StartQuest:FeedTheFish
    -> END
* {check_if_quest_proposed("StarWatch")} [Watch the stars]
    Hugo: Off you go. # StartQuest:StarWatch
    -> END
* {check_if_quest_proposed("RepairTheRobot")} [Repair the robot]
    Hugo: Off you go. # StartQuest:RepairTheRobot
    -> END
* {check_if_quest_proposed("GuardTheDoor")} [Guard the door]
    Hugo: Off you go. # StartQuest:GuardTheDoor
    -> END
* {check_if_quest_proposed("CleanThePools")} [Clean the pools]
    Hugo: Off you go. # StartQuest:CleanThePools
    -> END
* {check_if_quest_proposed("MoonDance")} [Moon dance]
    Hugo: Off you go. # StartQuest:MoonDance
    -> END
+ [Goodbye]
    Hugo: See you later. # EndDialog
    -> END
