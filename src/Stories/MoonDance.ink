# QuestName: MoonDance
# Level: 2
# Alignment: 0.2,0.1,0.9
# Placement: Pools,Julio

Julio: There is a dance by the pools tonight.
Julio: Come and bring a friend.
-> END
