# QuestName: FeedTheFish
# Level: 2
# Alignment: 0.6,0.3,0.1
# Placement: Pools,Julio

Julio: The fish look hungry.
Julio: The food is in the shed.
-> END
