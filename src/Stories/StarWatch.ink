# QuestName: StarWatch
# Level: 2
# Alignment: 0.1,0.3,0.6
# Placement: ObservationDeck,Hugo

Hugo: The stars are bright tonight.
Hugo: Count them with me.
-> END
