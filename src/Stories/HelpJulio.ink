# QuestName: HelpJulio
# Level: 1
# Alignment: 0.2,0.6,0.2
# Placement: ObservationDeck,Julio

Julio: Can you help me? # PlaceActor:Julio,ObservationDeck,0
Julio: You fixed the telescope. # CompleteFase
Julio: Now let us clean the lens.
Julio: All done. # CompleteQuest
Julio: Thank you, friend.
-> END
