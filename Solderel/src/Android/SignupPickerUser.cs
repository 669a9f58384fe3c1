namespace Solderel.Android
{
    /// <summary>
    /// The person an event owner picked to sign up for a task or time slot, by profile id and
    /// the name the sign-up dialog shows.
    /// </summary>
    public class SignupPickerUser
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
