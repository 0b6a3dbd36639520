# QuestName: CalmTheCrowd
# Level: 2
# Alignment: 0.5,0.2,0.3
# Placement: CentralPlaza,Julio

Julio: The crowd is getting loud.
Julio: Talk to them for me.
-> END
