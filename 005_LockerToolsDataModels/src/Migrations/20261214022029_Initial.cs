/*
 * Builds the first SQLite schema for AppDBContext and takes it down again. Up creates nine tables,
 * each after every table its foreign keys point to, then indexes each foreign-key column; Down
 * drops them so that a table always goes before the tables it references, and the two methods must
 * stay mirror images of each other. Table names follow the context's DbSet properties, so the
 * department table is the singular Department, and Lock, which has no DbSet, takes its type's
 * name. Booleans are stored as INTEGER 0 or 1, dates as TEXT and enums as their integer values.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Locker.Tools.Data.Migrations
{
    /// <inheritdoc />
    public partial class Initial : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Autoincrement makes SQLite hand out increasing IDs that are never reused after a row
            // is deleted; every table but Settings gets such an ID along with Deleted and Upd
            // columns.
            migrationBuilder.CreateTable(
                name: "Department",
                columns: table => new
                {
                    ID = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Deleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Upd = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Department", x => x.ID);
                });

            // Created before Products, whose required TypeID must point at an existing row here.
            migrationBuilder.CreateTable(
                name: "ProductTypes",
                columns: table => new
                {
                    ID = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Family = table.Column<int>(type: "INTEGER", nullable: false),
                    Brand = table.Column<string>(type: "TEXT", nullable: false),
                    Model = table.Column<string>(type: "TEXT", nullable: false),
                    Deleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Upd = table.Column<DateTime>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProductTypes", x => x.ID);
                });

            // Keyed by its text Key with no generated ID, so each key has at most one row and
            // inserting the same key twice fails.
            migrationBuilder.CreateTable(
                name: "Settings",
                columns: table => new
                {
                    Key = table.Column<string>(type: "TEXT", nullable: false),
                    Value = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Settings", x => x.Key);
                });

            // DepartmentID is required, so a user can only be added under an existing department.
            migrationBuilder.CreateTable(
                name: "Users",
                columns: table => new
                {
                    ID = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    AccessType = table.Column<int>(type: "INTEGER", nullable: false),
                    DepartmentID = table.Column<long>(type: "INTEGER", nullable: false),
                    Deleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Upd = table.Column<DateTime>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Users", x => x.ID);
                    // Deleting a department cascades to its users; if any of those users still has
                    // tokens, the whole delete fails, since Tokens does not cascade.
                    table.ForeignKey(
                        name: "FK_Users_Department_DepartmentID",
                        column: x => x.DepartmentID,
                        principalTable: "Department",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Cascade);
                });

            // TypeID is required, so every product belongs to exactly one row of ProductTypes.
            migrationBuilder.CreateTable(
                name: "Products",
                columns: table => new
                {
                    ID = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    SerialNumber = table.Column<string>(type: "TEXT", nullable: false),
                    Family = table.Column<int>(type: "INTEGER", nullable: false),
                    TypeID = table.Column<long>(type: "INTEGER", nullable: false),
                    Deleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Upd = table.Column<DateTime>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Products", x => x.ID);
                    // Deleting a product type deletes its products, which cascades on to their
                    // CavityProducts rows, but fails while a cavity's ProductID still names one of
                    // them.
                    table.ForeignKey(
                        name: "FK_Products_ProductTypes_TypeID",
                        column: x => x.TypeID,
                        principalTable: "ProductTypes",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Cascade);
                });

            // UserID is nullable, so a token can exist without a user.
            migrationBuilder.CreateTable(
                name: "Tokens",
                columns: table => new
                {
                    ID = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Type = table.Column<int>(type: "INTEGER", nullable: false),
                    Value = table.Column<string>(type: "TEXT", nullable: false),
                    UserID = table.Column<long>(type: "INTEGER", nullable: true),
                    Deleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Upd = table.Column<DateTime>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Tokens", x => x.ID);
                    // No onDelete means NO ACTION: a user that tokens still reference cannot be
                    // deleted until those tokens are removed or their UserID is cleared.
                    table.ForeignKey(
                        name: "FK_Tokens_Users_UserID",
                        column: x => x.UserID,
                        principalTable: "Users",
                        principalColumn: "ID");
                });

            // ProductID is null for an empty cavity, as in every cavity DefaultDB creates; Type
            // and Status hold CavityType and CavityStatus as integers, so a new door is stored
            // with Type 0 (Any) and Status 0 (Working), and a Broken one with Status 1.
            migrationBuilder.CreateTable(
                name: "Cavities",
                columns: table => new
                {
                    ID = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    Type = table.Column<int>(type: "INTEGER", nullable: false),
                    ProductID = table.Column<long>(type: "INTEGER", nullable: true),
                    Status = table.Column<int>(type: "INTEGER", nullable: false),
                    Deleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Upd = table.Column<DateTime>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Cavities", x => x.ID);
                    // Without a delete action, a product cannot be deleted while a cavity's
                    // ProductID still points at it.
                    table.ForeignKey(
                        name: "FK_Cavities_Products_ProductID",
                        column: x => x.ProductID,
                        principalTable: "Products",
                        principalColumn: "ID");
                });

            // Date and both foreign keys are required, so each row ties exactly one cavity to one
            // product.
            migrationBuilder.CreateTable(
                name: "CavityProducts",
                columns: table => new
                {
                    ID = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Date = table.Column<DateTime>(type: "TEXT", nullable: false),
                    CavityID = table.Column<long>(type: "INTEGER", nullable: false),
                    ProductID = table.Column<long>(type: "INTEGER", nullable: false),
                    Status = table.Column<int>(type: "INTEGER", nullable: false),
                    Deleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Upd = table.Column<DateTime>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_CavityProducts", x => x.ID);
                    // Removing a cavity removes its rows here, as happens when DefaultDB runs with
                    // reset.
                    table.ForeignKey(
                        name: "FK_CavityProducts_Cavities_CavityID",
                        column: x => x.CavityID,
                        principalTable: "Cavities",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Cascade);
                    // The product side cascades as well: deleting a product removes its rows here.
                    table.ForeignKey(
                        name: "FK_CavityProducts_Products_ProductID",
                        column: x => x.ProductID,
                        principalTable: "Products",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Cascade);
                });

            // CavityID is nullable, so a lock row can exist with no cavity.
            migrationBuilder.CreateTable(
                name: "Lock",
                columns: table => new
                {
                    ID = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Address = table.Column<string>(type: "TEXT", nullable: false),
                    Channel = table.Column<int>(type: "INTEGER", nullable: false),
                    CavityID = table.Column<long>(type: "INTEGER", nullable: true),
                    Deleted = table.Column<bool>(type: "INTEGER", nullable: false),
                    Upd = table.Column<DateTime>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Lock", x => x.ID);
                    // No delete action: a cavity that locks still reference cannot be deleted,
                    // which is why DefaultDB with reset loads each cavity's locks and removes them
                    // in the same SaveChanges as the cavities.
                    table.ForeignKey(
                        name: "FK_Lock_Cavities_CavityID",
                        column: x => x.CavityID,
                        principalTable: "Cavities",
                        principalColumn: "ID");
                });

            // SQLite does not index foreign-key columns by itself; these seven indexes cover the
            // seven foreign keys, so finding a parent's rows and checking a parent's delete avoid
            // full-table scans.
            migrationBuilder.CreateIndex(
                name: "IX_Cavities_ProductID",
                table: "Cavities",
                column: "ProductID");

            migrationBuilder.CreateIndex(
                name: "IX_CavityProducts_CavityID",
                table: "CavityProducts",
                column: "CavityID");

            migrationBuilder.CreateIndex(
                name: "IX_CavityProducts_ProductID",
                table: "CavityProducts",
                column: "ProductID");

            migrationBuilder.CreateIndex(
                name: "IX_Lock_CavityID",
                table: "Lock",
                column: "CavityID");

            migrationBuilder.CreateIndex(
                name: "IX_Products_TypeID",
                table: "Products",
                column: "TypeID");

            migrationBuilder.CreateIndex(
                name: "IX_Tokens_UserID",
                table: "Tokens",
                column: "UserID");

            migrationBuilder.CreateIndex(
                name: "IX_Users_DepartmentID",
                table: "Users",
                column: "DepartmentID");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Tables that reference others go first: CavityProducts and Lock before Cavities,
            // Tokens before Users, Cavities before Products; dropping a parent while child rows
            // still point at it can fail SQLite's foreign-key check.
            migrationBuilder.DropTable(
                name: "CavityProducts");

            migrationBuilder.DropTable(
                name: "Lock");

            migrationBuilder.DropTable(
                name: "Settings");

            migrationBuilder.DropTable(
                name: "Tokens");

            migrationBuilder.DropTable(
                name: "Cavities");

            migrationBuilder.DropTable(
                name: "Users");

            migrationBuilder.DropTable(
                name: "Products");

            // Department and ProductTypes reference nothing and go last, after Users and Products,
            // which point at them.
            migrationBuilder.DropTable(
                name: "Department");

            migrationBuilder.DropTable(
                name: "ProductTypes");
        }
    }
}
