// the training room's picture (S1E1_TRAINING_PICS): a terminal_parameter
public class minigame_terminal_training_pic_select : terminal_parameter {
}
