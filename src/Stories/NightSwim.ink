# QuestName: NightSwim
# Level: 2
# Alignment: 0.1,0.2,0.7
# Placement: Pools,Hugo

Hugo: The pools are quiet at night.
Hugo: Meet me here after dark.
-> END
