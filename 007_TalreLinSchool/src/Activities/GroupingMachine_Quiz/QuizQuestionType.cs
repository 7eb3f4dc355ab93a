namespace TalreLin.School.Activities.GroupingMachine_Quiz
{
    /// <summary>Make: build the expression on the machine; HowMuchQuantity: type the total shown; HowMuchExpression: type
    /// the value of the expression.</summary>
    public enum QuizQuestionType
    {
        Make,
        HowMuchQuantity,
        HowMuchExpression
    }
}
