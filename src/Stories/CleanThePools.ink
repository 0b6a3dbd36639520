# QuestName: CleanThePools
# Level: 2
# Alignment: 0.4,0.5,0.1
# Placement: Pools,Hugo

Hugo: The pools are full of leaves.
Hugo: Grab a net and help me.
-> END
