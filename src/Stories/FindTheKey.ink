# QuestName: FindTheKey
# Level: 1
# Alignment: 0.7,0.2,0.1
# Placement: CentralPlaza,Hugo
EXTERNAL get_current_phase()

Hugo: I lost the key. We are at step {get_current_phase()}.
Hugo: Thanks for talking to me. # Conversation:Hugo
Hugo: Now we are at step {get_current_phase()}.
Hugo: Oh, here is the key. # GetObject:7
Hugo: Well done, the key is found.
-> END
