EXTERNAL get_current_scene()
EXTERNAL check_trigger()
EXTERNAL get_current_alignment(x)

VAR talks = 0

-> END

=== function round2(x) ===
~ return FLOAT(INT(x * 100 + 0.5)) / 100

=== intro ===
~ talks++
{ talks == 1:
    Hugo: Hello, I am Hugo. # Narration:start
- else:
    Hugo: Back again? # Narration:start
}
Hugo: You are in {get_current_scene()} talking to {check_trigger()}.
Hugo: Your day alignment is {round2(get_current_alignment(0))}.
-> menu

= menu
Hugo: What will you do?
* [Find the key]
    Hugo: Good luck. # StartQuest:FindTheKey
    -> END
* [Help Julio]
    Hugo: Julio is on the deck. # StartQuest:HelpJulio
    -> END
* [Open the deck]
    Hugo: The door is by the pools. # StartQuest:OpenTheDeck
    -> END
+ [Just chat]
    -> chat
+ [Goodbye]
    Hugo: See you later. # EndDialog
    -> END

= chat
Hugo: Let us talk here in the plaza. # SetCurrentScene:CentralPlaza
Hugo: How do you feel today? # CheckQuest:NightSwim
+ [Ask about the night swim]
    Hugo: That is for later.
* [I love the day]
    Hugo: The sun suits you. # AlignmentChange:0.1,0,0
* [I like machines]
    Hugo: Machines like you too. # AddToAlignment:0,0.1,0
+ [Never mind]
    Hugo: Fine.
- -> menu
