/*
 * Fixed Portuguese user-facing texts for access grant results, plus two helpers that build the
 * holiday denial text and a time-range fragment.
 */
using System;

namespace track.application.Services.Access;

public static class AccessGrantMessages
{
    public const string AccessAllowed = "Acesso Permitido";
    /// <summary>
    /// This text and the next end with a space, so a value can follow them directly.
    /// </summary>
    public const string AccessDone = "Acesso efectuado no horário ";
    public const string AccessDoneClass = "Acesso efectuado para a aula ";
    public const string SameDirection = "O visitante tem dois movimentos seguidos de entrada ou saída!!";
    public const string EmployeeDeniedAtThisTime = "Não é permitido ao funcionário aceder a esta hora";
    public const string VisitorDeniedAtThisTime = "Não é permitido ao visitante aceder a esta hora";
    public const string EmployeeOnAbsence = "O funionário encontra-se numa ausência";
    public const string EmployeeOnVacations = "O funcionário encontra-se em férias";
    public const string InactiveVisitor = "O visitante encontra-se inactivo";
    public const string InactiveEmployee = "O funcionário encontra-se inativo!";
    public const string AccessDeniedVisitor = "O visitante tem o acesso bloqueado";
    public const string UnassociatedEmployeeWithDevice = "O funcionário não se encontra associado ao terminal pelo access.track";
    public const string UnassociatedEmployeeWithDoor = "O funcionário não se encontra associado à porta pelo access.track";
    public const string UnassociatedVisitorWithDoor = "O visitante não se encontra associado à porta pelo access.track";
    public const string UnexistantEmployee = "O funcionário não se encontra registado no access.track";
    public const string UnexistantVisitor = "O visitante não se encontra registado no access.track";
    public const string CardExpired = "O cartão já expirou!";
    public const string CardNotActiveYet = "O cartão ainda não se encontra ativo!";
    public const string NotEnoughBalance = "O visitante não tem saldo suficiente no cartão para aceder";
    /// <summary>
    /// The {0} placeholder is filled by Holiday.
    /// </summary>
    public const string HolidayFormat = "Acesso negado. Feriado {0}";
    public const string FullLotation = "Lotação do espaço atingiu o limite.";
    public const string MovementsTooShort = "O visitante já tem um movimento no tempo entre movimentos!";
    public const string InvalidSportDate = "Desporto, data de entrada inválida!";
    public const string InvalidSportDaily = "Desporto, atingiu o limite de entradas diárias!";
    public const string InvalidSportWeek = "Desporto, atingiu o limite de entradas semanais!";
    public const string InvalidSportMonth = "Desporto, atingiu o limite de entradas mensais!";

    /// <summary>
    /// A null name is formatted as empty, so the result ends with "Feriado " and no name after it.
    /// </summary>
    public static string Holiday(string name)
    {
        return string.Format(HolidayFormat, name ?? string.Empty);
    }

    /// <summary>
    /// The fragment starts with a space. Both times use the current culture's short time format, so
    /// the output depends on the thread culture; for 8:00 and 17:30 under one culture it could read
    /// " das 08:00 até 17:30".
    /// </summary>
    public static string HourInterval(DateTime start, DateTime stop)
    {
        return " das " + start.ToShortTimeString() + " até " + stop.ToShortTimeString();
    }
}
