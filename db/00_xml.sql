-- Helpers that read the XML that CommonMethod.GetXML (XmlSerializer) sends to the procedures.
DELIMITER //

-- The text at an XPath, with the XML entities decoded; NULL where the element is missing.
CREATE FUNCTION xml_value(doc LONGTEXT, path TEXT) RETURNS LONGTEXT
DETERMINISTIC
BEGIN
    IF doc IS NULL OR ExtractValue(doc, CONCAT('count(', path, ')')) = 0 THEN
        RETURN NULL;
    END IF;
    RETURN REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(ExtractValue(doc, path),
        '&lt;', '<'), '&gt;', '>'), '&quot;', '"'), '&apos;', ''''), '&amp;', '&');
END //

-- The value at an XPath for a column that is not text: empty is NULL, true/false are 1/0.
CREATE FUNCTION xml_scalar(doc LONGTEXT, path TEXT) RETURNS LONGTEXT
DETERMINISTIC
BEGIN
    DECLARE v LONGTEXT DEFAULT xml_value(doc, path);
    RETURN CASE WHEN v = '' THEN NULL WHEN v = 'true' THEN '1' WHEN v = 'false' THEN '0' ELSE v END;
END //

-- The number of elements at an XPath.
CREATE FUNCTION xml_count(doc LONGTEXT, path TEXT) RETURNS INT
DETERMINISTIC
BEGIN
    RETURN IFNULL(ExtractValue(doc, CONCAT('count(', path, ')')), 0);
END //

-- Inserts each element at rowpath (for example '/ArrayOfProduct/Product') into tbl, filling each
-- column from the child element of the same name; keycol, when given, is set to keyval on every
-- row (the master's key). A key column left 0 or missing takes the next auto-increment value.
-- Only table and column names and XPath text enter the statement; the document stays a variable.
CREATE PROCEDURE xml_insert(IN doc LONGTEXT, IN rowpath VARCHAR(200), IN tbl VARCHAR(64),
                            IN keycol VARCHAR(64), IN keyval BIGINT)
BEGIN
    DECLARE n INT DEFAULT xml_count(doc, rowpath);
    DECLARE cols TEXT;
    DECLARE vals TEXT;
    IF n > 0 THEN
        -- SET rather than SELECT ... INTO, which would add one to the row count the caller sees.
        SET cols = (SELECT GROUP_CONCAT('`', COLUMN_NAME, '`' ORDER BY ORDINAL_POSITION)
                      FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = tbl);
        SET vals = (SELECT GROUP_CONCAT(IF(COLUMN_NAME = keycol, '@xml_key',
                        CONCAT(IF(DATA_TYPE IN ('char', 'varchar', 'text', 'mediumtext', 'longtext'), 'xml_value', 'xml_scalar'),
                               '(@xml_doc, CONCAT(@xml_row, ''['', @xml_i, '']/', COLUMN_NAME, '''))'))
                        ORDER BY ORDINAL_POSITION)
                      FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = tbl);
        SET @xml_doc = doc, @xml_row = rowpath, @xml_key = keyval, @xml_i = 1;
        SET @xml_sql = CONCAT('INSERT INTO `', tbl, '` (', cols, ') VALUES (', vals, ')');
        PREPARE xml_stmt FROM @xml_sql;
        WHILE @xml_i <= n DO
            EXECUTE xml_stmt;
            SET @xml_i = @xml_i + 1;
        END WHILE;
        DEALLOCATE PREPARE xml_stmt;
    END IF;
END //


DELIMITER ;
