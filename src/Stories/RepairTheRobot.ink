# QuestName: RepairTheRobot
# Level: 2
# Alignment: 0.1,0.8,0.1
# Placement: CentralPlaza,Julio

Julio: My robot broke down.
Julio: Find me some spare parts.
-> END
