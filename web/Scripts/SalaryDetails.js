// Client script of the Salary Details screen (Form 24Q, quarter 4).

function OnDelete(message) {
    return confirm(message);
}
