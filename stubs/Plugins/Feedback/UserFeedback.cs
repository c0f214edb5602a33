// Stand-in for the feedback mail service. The form is checked as the service would check it (a
// subject, an address that looks like one, a message), and a valid one is refused, as there is no
// mail server here to send it to: the result is HTTP_FAILURE.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class UserFeedback
{
    public enum ErrorCodes
    {
        INVALID_SUBJECT,
        INVALID_EMAIL,
        INVALID_MESSAGE,
        HTTP_FAILURE
    }

    public static event Action<ErrorCodes> on_send_complete_event;

    public void send_feedback(string email, string subject, string body, Dictionary<string, string> attachments)
    {
        ErrorCodes result = ErrorCodes.HTTP_FAILURE;
        if (string.IsNullOrEmpty(subject)) result = ErrorCodes.INVALID_SUBJECT;
        else if (string.IsNullOrEmpty(email) || !Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$")) result = ErrorCodes.INVALID_EMAIL;
        else if (string.IsNullOrEmpty(body)) result = ErrorCodes.INVALID_MESSAGE;
        on_send_complete_event?.Invoke(result);
    }
}
