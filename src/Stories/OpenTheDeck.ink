# QuestName: OpenTheDeck
# Level: 1
# Alignment: 0.1,0.3,0.6
# Placement: Pools,Hugo

Hugo: The deck door is shut.
Hugo: There, the door is open. # change_door_status:ObservationDeck_Pools,1
Hugo: Thanks for the help. # Command:CompleteFase;CompleteQuest
Hugo: See you on the deck.
-> END
