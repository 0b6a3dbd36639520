# QuestName: GuardTheDoor
# Level: 2
# Alignment: 0.3,0.3,0.4
# Placement: ObservationDeck,Hugo

Hugo: Someone keeps opening this door.
Hugo: Keep watch for a while.
-> END
