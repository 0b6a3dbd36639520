# QuestName: DayMarket
# Level: 2
# Alignment: 0.8,0.1,0.1
# Placement: CentralPlaza,Hugo

Hugo: The market opens at dawn.
Hugo: Help me set up the stalls.
-> END
