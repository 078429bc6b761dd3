// a service screen's room parameter (curtains, light, vents, monitor): a terminal_parameter
public class minigame_terminal_room_parameters : terminal_parameter {
}
