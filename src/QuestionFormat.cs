// The kinds of survey question that Questions.getResponse can read.
public enum QuestionFormat
{
    SelectQuestionType,
    Toggle,
    LikertToggle,
    SliderInteger,
    SliderFloat,
    Dropdown,
    OpenEndedText,
    MultipleToggle,
    Button,
    YesNoToggle
}
