# QuestName: FixTheLights
# Level: 2
# Alignment: 0.2,0.7,0.1
# Placement: ObservationDeck,Julio

Julio: The lights are out again.
Julio: Bring me a new bulb.
-> END
