/*
 * The four roles. Only their names are used, through nameof(): they are the role names stored in
 * the database and tested by the Authorize attributes.
 */
namespace OBNOVIK.Models.Ressource;

public class Etudiant { }

public class Enseignant { }

public class Attente_Enseignant { }

public class Super_Admin { }
